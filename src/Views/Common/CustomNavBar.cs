using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace DaltaFen.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomNavBar : ContentView
    {
        public CustomNavBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Application.Current.MainPage must be a MasterDetailPage, or the cast yields null and
        /// this throws.
        /// </summary>
        public void OnHamburgerIconTapped(object sender, EventArgs e)
        {
            (Application.Current.MainPage as MasterDetailPage).IsPresented = true;
        }

        public async void OnCogIconTapped(object sender, EventArgs e)
        {
            await NaviateTo(new Settings.SettingsPage());
        }

        private async Task NaviateTo(Page page)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // Hidden only for the non-animated push and turned back on afterwards, so the
                // pushed page still shows a navigation bar.
                NavigationPage.SetHasNavigationBar(page, false);
                await Navigation.PushAsync(page, false);
                NavigationPage.SetHasNavigationBar(page, true);
            }
            else
            {
                await Navigation.PushAsync(page);
            }
        }
    }
}
