using DaltaFen.ViewModels1;
using DaltaFen.Views.Dashboards.Templates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.Dashboards
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DashboardMultipleScrollPage : ContentPage
	{
		public DashboardMultipleScrollPage()
		{
			InitializeComponent();

			// The XAML Repeater's {Binding Sections} resolves against this view model.
			BindingContext = new DashboardMultipleScrollPageViewModel();
		}
	}
}
