/*
 * Code-behind for a page that takes a username and asks App.ApiManager for a password reset,
 * showing the server's message and going back on success. OnAppearing marks the view model as
 * loaded and focuses the username entry when it is empty. The click handler uses IsBusy as a
 * guard, so repeated taps do not start parallel requests.
 */
using System;
using System.Threading.Tasks;
using DaltaFen.Code.Extensions;
using Xamarin.Forms;

namespace DaltaFen.Views.Logins.ForgotPassword
{
    public partial class ForgotPasswordPage : ForgotPasswordPageXaml
    {
        #region Private Variable

        /// <summary>
        /// Reassigned by each constructor call, so it refers to the most recently created instance.
        /// </summary>
        private static ForgotPasswordPage _page;

        #endregion

        #region Constructor

        public ForgotPasswordPage()
        {
            InitializeComponent();
            _page = this;
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        #endregion

        #region Override Methods

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.IsDataLoaded = true;
            if (ViewModel.Username.IsEmptyString())
            {
                await Task.Delay(100);
                _page.ForgotPasswordUsername.Focus();
            }
        }

        #endregion

        #region Event Handlers

        private async void ResetPasswordBtn_OnClicked(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.IsBusy)
                    return;
                ViewModel.IsBusy = true;
                
                if (string.IsNullOrEmpty(ViewModel.Username))
                {
                    await DisplayAlert("Validation Error", "Username is required", "Re-try");
                    // IsBusy must be cleared on every early return, or the guard above ignores all
                    // later taps.
                    ViewModel.IsBusy = false;
                    return;
                }

                var model = await App.ApiManager.ForgotPassword(ViewModel.Username);
                if (!model.IsSuccessStatusCode)
                {
                    await DisplayAlert("Error", model.Message, "OK");
                    ViewModel.IsBusy = false;
                    return;
                }
                // On success IsBusy stays set while the page is popped.
                await DisplayAlert("Success", model.Message, "OK");
                await Navigation.PopAsync();
            }
            catch (Exception)
            {
                // Exceptions from the API call, alerts or navigation end here, and clearing the
                // flag lets the user retry.
                ViewModel.IsBusy = false;
                await DisplayAlert("Error", "Unexpected Error, please try again", "OK");
            }
        }

        #endregion
    }
}
