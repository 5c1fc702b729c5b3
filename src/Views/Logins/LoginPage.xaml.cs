/*
 * Runs the sign-in screen. The constructor binds the page to its view model and moves focus to the
 * username entry shortly after the page is built. The login handler checks the network and the
 * inputs, then authenticates through App.ApiManager. On success it saves the account, publishes it
 * as App.AuthenticatedMember and opens the root page modally. On failure it shows an alert and
 * clears the fields. Forgot password opens a separate page seeded with the typed username.
 */
using System;
using System.Threading.Tasks;
using DaltaFen.Code.Services;
using DaltaFen.ViewModels;
using DaltaFen.Models.ApiModels.AuthModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.Logins
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : LoginPageXaml
    {
        /// <summary>
        /// Set as the BindingContext and holds the IsBusy flag that stops overlapping login
        /// attempts.
        /// </summary>
        LoginPageViewModel viewModel = new LoginPageViewModel();
        /// <summary>
        /// Resolved once in the constructor and used on success to persist the signed-in account.
        /// </summary>
        ICredentialsService storeService;

        static LoginPage _page;

        /// <summary>
        /// Login page
        /// </summary>
        public LoginPage(string error = null)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            storeService = DependencyService.Get<ICredentialsService>();

            BindingContext = viewModel;

            // Waits 400 ms on a background task, then calls Focus through the main thread, because
            // view calls must run there.
            if (!UserNameEntry.IsFocused)
            {
                Task.Run(async () =>
                {
                    await Task.Delay(400);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        UserNameEntry.Focus();
                    });
                });
            }
        }

        /// <summary>
        /// On Login button event return validation
        /// NB!!! display of modal asnc pages (messages for example MUST be done with "await" and async method!!!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void LoginClicked(object sender, EventArgs e)
        {
            try
            {
                // A second tap while a request is running returns here, so only one authentication
                // runs at a time.
                if (viewModel.IsBusy)
                    return;

                viewModel.IsBusy = true;

                // The credentials are read through the ViewModel property, not the viewModel field
                // that IsBusy uses.
                string userName = ViewModel.UserName;
                string passWord = ViewModel.Password;

                // Each early exit below clears IsBusy first, so the button works again after the
                // user closes the alert.
                if (!DependencyService.Get<IHelperService>().IsNetworkAvailable())
                {
                    await DisplayAlert("No network available", "No network found.", "Ok");
                    viewModel.IsBusy = false;
                    return;
                }

                if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(passWord))
                {
                    await DisplayAlert("Validation Error", "Username and Password are required", "Re-try");
                    viewModel.IsBusy = false;
                    return;
                }

                try
                {
                    var result = await App.ApiManager.Authenticate(userName, passWord);
                    // IsBusy is cleared before the result is checked, so the inactive-account,
                    // failure and success paths all leave it false.
                    viewModel.IsBusy = false;

                    if (result.IsSuccessStatusCode)
                    {
                        if (!result.IsActive)
                        {
                            await DisplayAlert("Warning", "Sorry - This account has expired on DaltaFen. Please email the ladder admin for additional information", "OK");
                            viewModel.IsBusy = false;
                            return;
                        }

                        UserAccount account = result;
                        account.UserName = userName;
                        account.Password = passWord;

                        // The account is stored with the username and password as typed, and
                        // becomes the app-wide authenticated member before the main screen is
                        // pushed.
                        storeService.SaveCredentials(account);
                        App.AuthenticatedMember = account;
                        // - Initializes main screen
                        await Navigation.PushModalAsync(new Views.Navigation.RootPage());
                    }
                    else
                    {
                        await DisplayAlert("Login failed", result.Message, "Re-try");
                        // Only the password is cleared on a rejected login. The exception path
                        // below clears both fields.
                        ViewModel.Password = string.Empty;
                    }
                }
                catch (Exception exc)
                {
                    await DisplayAlert("Login failed", exc.Message, "Re-try");
                    viewModel.IsBusy = false;
                    ViewModel.UserName = string.Empty;
                    ViewModel.Password = string.Empty;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // Only this exception type is caught from code outside the inner try. It just
                // releases the busy flag.
                viewModel.IsBusy = false;
            }
        }


        /// <summary>
        /// forgot password clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void ForgotPasswordClicked(object sender, EventArgs e)
        {
            // The new view model gets this page's Navigation and the username currently typed, so
            // the user need not type it again.
            ForgotPassword.ForgotPasswordPage page = new ForgotPassword.ForgotPasswordPage()
            {
                Title = "Forgot Password",
                BindingContext = new ForgotPassword.ForgotPasswordViewModel() { Navigation = Navigation, Username = ViewModel.UserName },
            };

            await Navigation.PushAsync(page);
        }
    }
}
