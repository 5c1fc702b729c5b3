/*
 * Code-behind that builds this ContentView's XAML-defined layout through InitializeComponent.
 */
using Xamarin.Forms;

namespace DaltaFen.Views.Navigation.Templates
{
    public partial class MemberDashboardItemTemplate : ContentView
    {
        public MemberDashboardItemTemplate()
        {
            InitializeComponent();
        }
    }
}
