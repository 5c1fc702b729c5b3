using Xamarin.Forms;
using DaltaFen.ViewModels1;

namespace DaltaFen.Views.Messages
{
	public partial class RecentChatListPage : ContentPage
	{
		public RecentChatListPage ()
		{
			InitializeComponent ();
			// The list binds Messages from this model; ChatTimelinePage passes false instead of
			// true.
			BindingContext = new ChatViewModel (true);
		}
	}
}
