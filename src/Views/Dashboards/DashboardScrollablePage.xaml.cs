using DaltaFen.ViewModels1;
using Xamarin.Forms;

namespace DaltaFen.Views.Dashboards
{
    public partial class DashboardScrollablePage : ContentPage
    {
        public DashboardScrollablePage()
        {
            InitializeComponent();

            // Supplies the Items and ItemsReverse lists the two tile grids bind to.
            BindingContext = new DashboardScrollableViewModel();
        }
    }
}
