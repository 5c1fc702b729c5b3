/*
 * Code-behind for a ContentView whose XAML layout loads in InitializeComponent.
 */
using Xamarin.Forms;

namespace DaltaFen.Views.Navigation.Templates
{
    public partial class MainMenuItemTemplate : ContentView
    {
        public MainMenuItemTemplate()
        {
            InitializeComponent();
        }
    }
}
