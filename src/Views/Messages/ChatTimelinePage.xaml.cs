using Xamarin.Forms;
using DaltaFen.ViewModels1;
using DaltaFen.Views.Messages.Templates;

namespace DaltaFen.Views.Messages
{
	public partial class ChatTimelinePage : ContentPage
	{
		public ChatTimelinePage ()
		{
			InitializeComponent ();
			// Supplies the bound Messages; each item needs IsInbound for the template selector.
			BindingContext = new ChatViewModel (false);
		}
	}
}
