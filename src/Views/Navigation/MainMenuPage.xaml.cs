/*
 * Runs a side menu page: a chosen list item either triggers an alert (if it targets RootPage) or
 * navigates through the injected INavigation. Logging out, once confirmed, deletes stored
 * credentials and pushes a modal login page.
 */
using DaltaFen.Views.Base;
using DaltaFen.Views.Logins;
using DaltaFen.Views.Navigation.ViewModels;
using Xamarin.Forms;

namespace DaltaFen.Views.Navigation
{
    public abstract class MainMenuPageXaml : ModelBoundContentPage<MainMenuPageViewModel> { }

    public partial class MainMenuPage : MainMenuPageXaml
    {
        /// <summary>
        /// Item navigation uses this injected navigation; logout uses the page's own Navigation
        /// property instead.
        /// </summary>
        private readonly INavigation _navigation;

        public MainMenuPage(INavigation navigation)
        {
            InitializeComponent();
            _navigation = navigation;

            // Pages pushed above this one show a back button with no text.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        } 

        public async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        { 
            var item = LeftSideNavigationList.SelectedItem as NavigationMenuLinkItem;
            // Clearing SelectedItem raises this handler again with null, which returns here.
            if (item == null)
                return;

            try
            {
                if (item.PageType == typeof(RootPage))
                {
                    await DisplayAlert("Hey", $"You are already here, on {item.Name}.", "OK");
                }
                else
                {
                    await item.NavigateToPage(_navigation);

                    // Clearing the selection lets the same item be chosen again later.
                    LeftSideNavigationList.SelectedItem = null;
                }
            }
            catch
            {
                // Any navigation failure is swallowed; only the selection is reset.
                LeftSideNavigationList.SelectedItem = null;
            }
        }

        private async void OnLogOutClicked(object sender, System.EventArgs e)
        {
            var resp = await DisplayAlert(string.Empty, "Are you sure to log out?", "Yes", "No");
            if (resp)
            {
                App.StoreService.DeleteCredentials();
                await Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(null)));
            }
        }
    }
}
