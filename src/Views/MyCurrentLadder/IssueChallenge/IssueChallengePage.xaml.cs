/*
 * Runs the page that lists ladder challenge rows and lets the user issue, withdraw or accept a
 * challenge, open a row's ineligibility reasons, or report a score. The issue, withdraw and accept
 * handlers follow the same sequence: read the tapped row's VmIssueChallenge from the button's
 * BindingContext, ignore the tap while ViewModel.IsBusy is set, ask for confirmation, set the busy
 * flag, show a loading popup, await the request on the static vm, close the popup, then alert by
 * result. A null response gives a generic error, a failed status shows the response message, and
 * success reloads the list. The other two handlers build a page and view model and push them onto
 * the navigation stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaltaFen.Controls;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Models.ApiModels.MyChallenges;
using DaltaFen.Views.Base.CustomList;
using DaltaFen.Views.Common.PopUps;
using DaltaFen.Views.MyChallenges.ReportScore;
using DaltaFen.Views.Navigation;
using DisplayLoadingView = DaltaFen.Views.Common.PopUps.DisplayLoadingView;

namespace DaltaFen.Views.MyCurrentLadder.IssueChallenge
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueChallengePage : IssueChallengePageXaml
    {
        /// <summary>
        /// Assigned in the constructor, so it refers to the most recently constructed instance of
        /// this page.
        /// </summary>
        public static IssueChallengePage _page;
        /// <summary>
        /// Assigned from ViewModel in OnAppearing; the action handlers send their requests through
        /// this field while reading and setting IsBusy through ViewModel.
        /// </summary>
        public static IssueChallengeViewModel vm;

        public IssueChallengePage()
        {
            InitializeComponent();
            _page = this;
            // An empty back button title means pages pushed from here, such as the report score
            // and reasons pages, show no text on their back button.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            vm = ViewModel;
            // The list reloads each time the page appears, including on return from the report
            // score or ineligibility reasons pages.
            ViewModel.LoadIssueChallengeListCommand.Execute(null);
            MemberDashboardPage.RemoveReportScore();
        }
        
        private async void IssueChallengeBtn_OnClicked(object sender, EventArgs e)
        {
            DisplayLoadingView displayLoading = null;
            try
            {
                // A sender that is not a Button leaves button null, so the next line throws and
                // the catch shows the generic error.
                var button = sender as Button;
                var myChallenge = (VmIssueChallenge) button.BindingContext;
            
                // A tap that arrives while an earlier request is still running returns silently,
                // before any dialog is shown.
                if (ViewModel.IsBusy)
                {
                    return;
                }

                bool isResponse = await DisplayAlert(string.Empty, "Are you sure you wish to issue this challenge against " + myChallenge.PlayerFullName + "?", "Yes", "No");
                if (isResponse)
                {
                    // The flag is set only after the user confirms, and every outcome below,
                    // including the catch, clears it again.
                    ViewModel.IsBusy = true;

                    displayLoading = await DisplayLoading("Issue Challenge", "Please wait while changes are being saved", "Ok");
                
                    GenericApiModel vmResponse = null;

                    // A request is sent only when the opponent id holds a nonzero value; without
                    // one, the null response gives the generic error. A null LadderId or TeamId
                    // makes its cast throw, and the catch then shows the generic error.
                    if (myChallenge.TeamOpponentId != null && myChallenge.TeamOpponentId != 0)
                    {
                        //direct challenge
                        vmResponse = await vm.IssueChallengeWithOpp((int)myChallenge.LadderId, (int)myChallenge.TeamId, (int)myChallenge.TeamOpponentId, myChallenge.EligibilityFlag);
                    }

                    // The popup is closed before the result alert is shown, so the alert is not
                    // left behind it.
                    if (displayLoading != null)
                    {
                        await displayLoading.InvokeClose();
                    }
                
                    if (vmResponse == null)
                    {
                        ViewModel.IsBusy = false;
                        await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
                    }
                    else if (!vmResponse.IsSuccessStatusCode)
                    {
                        ViewModel.IsBusy = false;
                        await DisplayAlert("Validation Error", vmResponse.Message, "Re-try");
                    }
                    else
                    {
                        // The alert is awaited, so the busy flag is cleared and the list reload
                        // starts only after the user dismisses it.
                        await DisplayAlert("Success", "Challenged Issued!", "Ok");
                    
                        ViewModel.IsBusy = false;
                        // The reload lets the row show the challenge's new state after the request
                        // succeeds.
                        ViewModel.LoadIssueChallengeListCommand.Execute(null);
                        vmResponse = null;
                    }
                }

                myChallenge = null;
            }
            catch (Exception ex)
            {
                // The exception may come before DisplayLoading has returned, and in that case
                // there is no popup to close.
                if (displayLoading != null)
                {
                    await displayLoading.InvokeClose();
                }

                ViewModel.IsBusy = false;
                await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
            }
        }
        
        private async void WithdrawChallengeBtn_OnClicked(object sender, EventArgs e)
        {
            DisplayLoadingView displayLoading = null;
            try
            {
                var button = sender as Button;
                var myChallenge = (VmIssueChallenge) button.BindingContext;
            
                if (ViewModel.IsBusy)
                {
                    return;
                }

                bool isResponse = await DisplayAlert(string.Empty, "Are you sure you wish to withdraw challenge against " + myChallenge.PlayerFullName + "?", "Yes", "No");
                if (isResponse)
                {
                    ViewModel.IsBusy = true;

                    displayLoading = await DisplayLoading("Withdraw Challenge", "Please wait while changes are being saved", "Ok");
                
                    // This empty model is always replaced by the request's result, or the method
                    // returns early before it is used.
                    GenericApiModel vmResponse = new GenericApiModel();

                    // Without a ChallengeId no request is sent. That branch has to close the popup
                    // and clear the busy flag itself, because its return skips the shared result
                    // handling below.
                    if (myChallenge.ChallengeId != null)
                    {
                        vmResponse = await vm.WithdrawChallenge((int)myChallenge.ChallengeId);
                    }
                    else
                    {
                        if (displayLoading != null)
                            await displayLoading.InvokeClose();
                        ViewModel.IsBusy = false;
                        await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
                        return;
                    }

                    if (displayLoading != null)
                    {
                        await displayLoading.InvokeClose();
                    }
                
                    if (vmResponse == null)
                    {
                        ViewModel.IsBusy = false;
                        await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
                    }
                    else if (!vmResponse.IsSuccessStatusCode)
                    {
                        ViewModel.IsBusy = false;
                        await DisplayAlert("Validation Error", vmResponse.Message, "Re-try");
                    }
                    else
                    {
                        // This success text differs from the other handlers' messages; the list is
                        // reloaded only after this alert is dismissed.
                        await DisplayAlert("Success", "Withdraw Challenge Submitted", "Ok");
                    
                        ViewModel.IsBusy = false;
                        ViewModel.LoadIssueChallengeListCommand.Execute(null);
                        vmResponse = null;
                    }
                }

                myChallenge = null;
            }
            catch (Exception ex)
            {
                if (displayLoading != null)
                {
                    await displayLoading.InvokeClose();
                }

                ViewModel.IsBusy = false;
                await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
            }
        }
        
        private async void IneligibilityReasonTapped(object sender, EventArgs e)
        {
            // This handler has no busy check and no confirmation, because it only opens a
            // read-only list page.
            var button = (Button) sender;
            var myChallenge = (VmIssueChallenge) button.BindingContext;

            try
            {
                var ineligibilityReasons = myChallenge.IneligibilityReasonList;
                
                var customListPage = new CustomListPage();
                customListPage.Title = "Ineligibility Reasons";

                // The view model is given this page's Navigation, so the pushed list page works on
                // the same navigation stack.
                var customListViewModel = new CustomListViewModel()
                {
                    Title = customListPage.Title,
                    CustomList = ineligibilityReasons,
                    Navigation = Navigation
                };

                customListPage.BindingContext = customListViewModel;

                // Any exception thrown while building or pushing the page is swallowed, so a
                // failed tap does nothing visible.
                await Navigation.PushAsync(customListPage);
            }
            catch (Exception ex)
            {
            }
        }

        private void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection stops the tapped row from staying highlighted.
            IssueChallengeListView.SelectedItem = null;

            //Do the same for the tapped item on sender object as this is also that ListView
            ((ListView) sender).SelectedItem = null;
        }

        private async void ReportScoreTapped(object sender, EventArgs e)
        {
            try
            {
                var button = sender as Button;
                var myChallenge = (VmIssueChallenge) button.BindingContext;

                ReportScorePage _ReportScorePage = new ReportScorePage(false)
                {
                    Title = "Report Score"
                };

                // Casting a null LadderId or ChallengeId throws here, and the empty catch means no
                // page opens.
                ReportScoreViewModel _reportScoreViewModel = new ReportScoreViewModel()
                {
                    Title = _ReportScorePage.Title,
                    LadderId = (int) myChallenge.LadderId,
                    ChallengeId = (int) myChallenge.ChallengeId,
                    Navigation = Navigation
                };

                _ReportScorePage.BindingContext = _reportScoreViewModel;

                // Pushing onto the stack means the page reappears after Report Score is closed,
                // and OnAppearing then reloads the list.
                await Navigation.PushAsync(_ReportScorePage);
            }
            catch (Exception ex)
            {
            }
        }
        
        private async void AcceptBtn_OnClicked(object sender, EventArgs e)
        {
            DisplayLoadingView displayLoading = null;
            try
            {
                var button = sender as Button;
                var myChallenge = (VmIssueChallenge) button.BindingContext;
            
                // As in the other action handlers, a tap made during another request is ignored
                // before the confirmation dialog.
                if (ViewModel.IsBusy)
                {
                    return;
                }

                // This message names the opponent team through TeamOpponentName, whereas the issue
                // and withdraw prompts use PlayerFullName.
                bool isResponse = await DisplayAlert(string.Empty, "Are you sure you wish to accept this direct challenge against " + myChallenge.TeamOpponentName + "?", "Yes", "No");
                if (isResponse)
                {
                    ViewModel.IsBusy = true;

                    displayLoading = await DisplayLoading("Accept Challenge", "Please wait while changes are being saved", "Ok");
                
                    GenericApiModel vmResponse = new GenericApiModel();
                    // ChallengeId is not checked for null here, unlike in withdraw. A null value
                    // throws on the cast, and the catch then closes the popup, clears the busy
                    // flag and shows the generic error.
                    vmResponse = await vm.AcceptChallenge((int) myChallenge.ChallengeId);

                    if (displayLoading != null)
                    {
                        await displayLoading.InvokeClose();
                    }
                
                    if (vmResponse == null)
                    {
                        ViewModel.IsBusy = false;
                        await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
                    }
                    else if (!vmResponse.IsSuccessStatusCode)
                    {
                        ViewModel.IsBusy = false;
                        await DisplayAlert("Validation Error", vmResponse.Message, "Re-try");
                    }
                    else
                    {
                        await DisplayAlert("Success", "Challenge Accepted", "Ok");

                        ViewModel.IsBusy = false;
                        // The list is reloaded after acceptance so the row no longer offers the
                        // accept action, provided the view model's refreshed data reflects the
                        // change.
                        ViewModel.LoadIssueChallengeListCommand.Execute(null);
                        vmResponse = null;
                    }
                }

                myChallenge = null;
            }
            catch (Exception ex)
            {
                // This catch mirrors the other action handlers: it closes the popup if one was
                // opened, clears the busy flag so later taps are accepted, and shows the generic
                // error.
                if (displayLoading != null)
                {
                    await displayLoading.InvokeClose();
                }

                ViewModel.IsBusy = false;
                await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
            }
        }
    }
}
