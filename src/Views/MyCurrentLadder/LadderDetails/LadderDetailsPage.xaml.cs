/*
 * Shows one ladder's details on a Xamarin.Forms page and offers actions on that ladder. On
 * appearing, it fetches the details for the view model's LadderId from App.ApiManager and stores
 * them on the view model. It then rebuilds the tappable list of admin email labels and marks the
 * data as loaded. The rules, challenge and propose-match buttons each push a new page, bound to a
 * new view model that carries the ladder Id and this page's Navigation. After the user confirms,
 * the two drop buttons ask the view model to remove the player from the ladder, either permanently
 * or temporarily, then pop back; they share IsBusy to block a second request while one is running.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Rg.Plugins.Popup.Extensions;
using DaltaFen.Models.ApiModels;
using DaltaFen.Views.Common.PopUps;
using DaltaFen.Views.JoinLadder.ViewRules;
using DaltaFen.Views.MyCurrentLadder.IssueChallenge;
using DaltaFen.Views.MyCurrentLadder.ProposeMatch;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaltaFen.Views.MyCurrentLadder.ViewModels;
using DaltaFen.Code;

namespace DaltaFen.Views.MyCurrentLadder.LadderDetails
{
    public partial class LadderDetailsPage : LadderDetailsPageXaml
    {
        /// <summary>
        /// Static, so it holds the view model of whichever page last appeared. It is assigned only
        /// in OnAppearing, so it stays null until a page has appeared at least once.
        /// </summary>
        public static LadderDetailsViewModel vm;
        /// <summary>
        /// Static reference to the most recently constructed page, assigned in the constructor.
        /// </summary>
        public static LadderDetailsPage _page;
        public LadderDetailsPage()
        {
            // Must run first, because it creates the XAML-named elements such as
            // AdminEmailsContainer that the rest of the class uses.
            InitializeComponent();

            _page = this;

            //Remove back button text:
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        /// <summary>
        /// Runs on every appearance, so the details are fetched again and the admin list is rebuilt
        /// each time the user returns to this page.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            //Remember ViewModel
            vm = ViewModel;

            // A failure in either the fetch or the admin list rebuild lands in the catch and
            // leaves IsDataLoaded unchanged. The alert's "Re-try" button only closes the alert;
            // nothing here reloads the data.
            try
            {
                //Load Ladder Details
                vm.Data = await App.ApiManager.GetLadderDetails(ViewModel.LadderId);

                //Refresh Admin Container
                RefreshAdminEmailsContainer();

                //flag that data has been loaded
                vm.IsDataLoaded = true;
            }
            catch (Exception)
            {
                await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
            }
        }

        /// <summary>
        /// Clearing before refilling keeps repeated appearances from stacking duplicate labels. It
        /// reads vm.Data, so vm must be set and the details loaded first; any exception here
        /// reaches OnAppearing's catch.
        /// </summary>
        private void RefreshAdminEmailsContainer()
        {
            //Instance of container
            var _container = AdminEmailsContainer;

            //remove all
            _container.Children.Clear();

            //Append:
            //for each email
            foreach (string email in vm.Data.AdminEmails)
            {
                //create label
                var _label = new Label
                {
                    Text = email,
                    FontSize = 16,
                    TextColor = Color.FromHex("#329ECC"),
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                };

                //tap to be able to click on it
                var _recognizer = new TapGestureRecognizer();
                // Reads the address from the tapped label (s) instead of the loop's email
                // variable.
                _recognizer.Tapped += (s, e) =>
                {
                    try
                    {
                        // The cast works because this recognizer is only attached to a Label.
                        string _email = ((Label)s).Text;

                        if (string.IsNullOrEmpty(_email) == false)
                        {
                            _email = _email.Replace(" ", "");
                        }

                        // Hands a mailto URI to the device, which opens its mail app. Any
                        // exception, such as a malformed URI, is swallowed, so the tap simply does
                        // nothing.
                        Device.OpenUri(
                            new Uri($"mailto:{_email}"));
                    }
                    catch (Exception _exception)
                    {
                    }

                };
                _label.GestureRecognizers.Add(_recognizer);

                //append
                _container.Children.Add(_label);
            }
        }

        /// <summary>
        /// Pushes the rules page. The title is "View " plus the ladder name, so a ladder named
        /// "Spring" shows "View Spring".
        /// </summary>
        private async void ViewRulesBtn_OnClicked(object sender, EventArgs e)
        {
            try
            {
                //Declare view
                var _view = new ViewRulesPage()
                {
                    Title = "View " + ViewModel.Data.Name
                };

                //Get View Model
                var _vm = new ViewRulesViewModel
                {
                    Title = _view.Title,
                    LadderId = ViewModel.Data.Id,
                    Navigation = Navigation
                };

                //Bind View & Vm
                _view.BindingContext = _vm;

                //Navigate
                await Navigation.PushAsync(_view);


            }
            catch (Exception _exception)
            {
                Debug.WriteLine(_exception);
            }
        }

        /// <summary>
        /// Same push pattern as the rules page, but the title comes from the static vm while the Id
        /// comes from ViewModel. Both must refer to this page's loaded data.
        /// </summary>
        private async void IssueChallengeBtn_OnClicked(object sender, EventArgs e)
        {
            try
            {
                //Declare view
                var _view = new IssueChallengePage()
                {
                    Title = vm.Data.Name
                };


                //Get View Model
                var _vm = new IssueChallengeViewModel
                {
                    Title = _view.Title,
                    LadderId = ViewModel.Data.Id,
                    Navigation = Navigation
                };

                

                //Bind View & Vm
                _view.BindingContext = _vm;

                //Navigate
                await Navigation.PushAsync(_view);
                
            }
            catch (Exception _exception)
            {
                Debug.WriteLine(_exception);
            }
        }

        /// <summary>
        /// Steps in order: busy guard, confirmation, set busy, loading popup, request, close popup,
        /// null check, status check, success alert, clear busy, pop.
        /// </summary>
        private async void DropFromLadderBtn_OnClicked(object sender, EventArgs e)
        {
            // Declared outside the try so the catch can still close the popup if the request
            // throws.
            DisplayLoadingView _loadingPopUp = null;

            try
            {
                //check busy:
                if (ViewModel.IsBusy)
                {
                    // Returns before the confirmation while a request is running, so a second tap
                    // cannot send the drop twice.
                    return;
                }

                //ask before
                var _answer = await DisplayAlert(string.Empty, $"Are you sure you wish be dropped from {ViewModel.Data.Name}?", "Yes", "No");

                //if yes
                if (_answer == false)
                {
                    // Choosing "No" leaves IsBusy untouched, because it was not set yet.
                    return;
                }

                //busy
                ViewModel.IsBusy = true;

                //show popup:
                _loadingPopUp = await DisplayLoading("Drop From Ladder", "Please wait while changes are being saved", "Ok");

                //send
                var _response = await vm.PlayerRemoveFromLadder(ViewModel.Data.Id, ViewModel.Data.TeamId);

                //close popup:
                if (_loadingPopUp != null)
                {
                    // The popup is closed before any alert, so no alert opens behind the loading
                    // view.
                    await _loadingPopUp.InvokeClose();
                }

                //check response
                if (_response == null)
                {
                    // Every early return clears IsBusy first; otherwise the busy guard would block
                    // later taps.
                    ViewModel.IsBusy = false;

                    await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");

                    return;
                }

                //check success
                if (_response.IsSuccessStatusCode == false)
                {
                    ViewModel.IsBusy = false;

                    // Shows the Message carried by the failed response instead of the generic
                    // text.
                    await DisplayAlert("Validation Error", _response.Message, "Re-try");

                    return;
                }

                // IsBusy is cleared only after the user dismisses this alert, and then the page
                // pops back.
                await DisplayAlert("Success", $"You successfully dropped from {ViewModel.Data.Name}", "Ok");

                ViewModel.IsBusy = false;

                //Go back to Page
                await Navigation.PopAsync();

            }
            catch (Exception)
            {
                //close popup:
                if (_loadingPopUp != null)
                {
                    // Closes the popup only if it was opened before the exception.
                    await _loadingPopUp.InvokeClose();
                }

                ViewModel.IsBusy = false;

                await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");

            }

        }

        /// <summary>
        /// Follows the same guarded flow as the permanent drop, but calls TemporaryLeaveLadder
        /// instead.
        /// </summary>
        private async void TemporaryLeaveLadderBtn_OnClicked(object sender, EventArgs e)
        {
            DisplayLoadingView _loadingPopUp = null;

            try
            {
                //check busy:
                if (ViewModel.IsBusy)
                {
                    return;
                }

                //ask before
                var _answer = await DisplayAlert(string.Empty, "Going on vacation? Are you injured? Just need a break for a while? You can pull yourself from the ladder temporarily by clicking the button Yes. Once you decide to come back, you will reenter at the same spot you left?", "Yes", "No");


                //if yes
                if (_answer == false)
                {
                    return;
                }

                //busy
                ViewModel.IsBusy = true;

                //show popup:
                _loadingPopUp = await DisplayLoading("Temporary Drop", "Please wait while changes are being saved", "Ok");

                //send
                var _response = await vm.TemporaryLeaveLadder(ViewModel.Data.Id, ViewModel.Data.TeamId);

                //close popup:
                if (_loadingPopUp != null)
                {
                    // Closed before any alert, for the same reason as in the permanent drop.
                    await _loadingPopUp.InvokeClose();
                }

                //check response
                if (_response == null)
                {
                    ViewModel.IsBusy = false;

                    await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");

                    return;
                }

                //check success
                if (_response.IsSuccessStatusCode == false)
                {
                    ViewModel.IsBusy = false;

                    await DisplayAlert("Validation Error", _response.Message, "Re-try");

                    return;
                }

                // Uses the same success wording as the permanent drop.
                await DisplayAlert("Success", $"You successfully dropped from {ViewModel.Data.Name}", "Ok");

                ViewModel.IsBusy = false;

                //Go back to Page
                await Navigation.PopAsync();



            }
            catch (Exception)
            {
                //close popup:
                if (_loadingPopUp != null)
                {
                    await _loadingPopUp.InvokeClose();
                }

                // Cleared here so the buttons respond again after a failure.
                ViewModel.IsBusy = false;

                await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");

            }

        }

        /// <summary>
        /// Pushes the propose-match page with a fixed title and the ladder Id. Exceptions are
        /// swallowed with no message to the user.
        /// </summary>
        private async void ProposeMatchBtn_OnClicked(object sender, EventArgs e)
        {
            try
            {
                //Get the button
                var _button = (Button)sender;

                //Declare view
                var _view = new ProposeMatchPage()
                {
                    Title = "Propose Match"
                };

                //Get View Model
                var _vm = new ProposeMatchViewModel
                {
                    Title = _view.Title,
                    LadderId = ViewModel.Data.Id,
                    Navigation = Navigation
                };

                //Bind View & Vm
                _view.BindingContext = _vm;

                //Navigate
                await Navigation.PushAsync(_view);

            }
            catch (Exception)
            {

            }

        }
    }
}
