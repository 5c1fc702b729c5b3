using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Artina.Shared;
using DaltaFen.Views.Dashboards.Templates;
using DaltaFen.ViewModels1;

namespace DaltaFen.Views.Dashboards
{
    public partial class DashboardCardsPage : ContentPage
    {
        public DashboardCardsPage ()
        {
            InitializeComponent ();

            // Supplies DashboardCardsList, which the XAML card grid binds as its ItemsSource.
            this.BindingContext = new DashboardCardsViewModel();
        }
    }
}
