using DaltaFen.ViewModels1;
using Xamarin.Forms;

namespace DaltaFen.Views.Dashboards
{
    public partial class DashboardMultipleTilesPage : ContentPage
    {
        public DashboardMultipleTilesPage()
        {
            InitializeComponent();
            // The XAML grid takes its tiles from this view model's DashboardMutipleTilesList.
            BindingContext = new DashboardMutipleTilesViewModel();
        }
    }
}
