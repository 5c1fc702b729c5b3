/*
 * Handles three button actions on a challenge row: reporting a score, accepting a challenge and
 * denying one. Each handler takes the challenge from the tapped button's binding context. Accept
 * and deny follow the same flow: return if IsBusy is set, ask for confirmation, set IsBusy, show a
 * loading view, await the API call, close the loading view, show the outcome, clear IsBusy and, on
 * success only, reload the list. Score reporting instead pushes a new page onto the shared
 * navigation stack.
 */
namespace DaltaFen.Views.MyChallenges
{
    using System;

    using DaltaFen.Models.ApiModels.Base;
    using DaltaFen.Models.ApiModels.MyChallenges;
    using DaltaFen.ViewModels;
    using DaltaFen.Views.Common;
    using DaltaFen.Views.Common.PopUps;
    using DaltaFen.Views.MyChallenges.ReportScore;
    using Xamarin.Forms;


    public partial class MyChallengesPage : MyChallengesPageXaml
    {
        /// <summary>
        /// Opens the score report for the tapped challenge by pairing a ReportScorePage with a view
        /// model that carries the challenge's ladder and challenge ids and this page's Navigation,
        /// so the report page works on the same stack. Any exception thrown while building or
        /// pushing the page is swallowed, and the user stays here.
        /// </summary>
        private async void OnReportScoreMatch(object sender, EventArgs e)
        {
            var btn = (Button)sender;

            // The sender must be a Button bound to a MyChallengesDto; both casts run before the
            // try, so a mismatch is not caught here.
            var item = (MyChallengesDto)btn.BindingContext;

            try
            {
                var page = new ReportScorePage(false) { Title = "Report Score" };

                var reportScoreViewModel = new ReportScoreViewModel
                                               {
                                                   Title = page.Title,
                                                   LadderId = item.LadderId,
                                                   ChallengeId = item.ChallengeId,
                                                   Navigation = this.ViewModel.Navigation
                                               };

                // The view model is assigned before the push, so the page is already bound to this
                // challenge when it appears.
                page.BindingContext = reportScoreViewModel;

                await this.ViewModel.Navigation.PushAsync(page);
            }
            catch (Exception)
            {
                // could not report score
            }
        }

        private async void OnAcceptChallenge(object sender, EventArgs e)
        {
            var btn = (Button)sender;

            var item = (MyChallengesDto)btn.BindingContext;

            // IsBusy works as a re-entry guard: a second tap while a request is running returns at
            // once, before any dialog appears.
            if (this.ViewModel.IsBusy)
            {
                return;
            }

            // Answering No returns before IsBusy is set, so nothing needs resetting.
            if (!await this.DisplayAlert(string.Empty, $"Are you sure you wish to accept this direct challenge against {item.TeamOpponentName}?", "Yes", "No"))
            {
                return;
            }

            this.ViewModel.IsBusy = true;

            // Declared outside the try so the catch block can still close the loading view.
            DisplayLoadingView displayLoadingView = null;
            try
            {
                displayLoadingView = await this.DisplayLoading(
                                         "Accept Challenge",
                                         "Please wait while changes are being saved",
                                         "Ok");

                GenericApiModel apiResponse = new GenericApiModel();

                apiResponse = await vm.AcceptChallenge(item.ChallengeId);

                // The loading view is closed before any result alert, so the alert is not left
                // sitting behind it.
                if (displayLoadingView != null)
                {
                    await displayLoadingView.InvokeClose();
                }

                // A null response gets the same generic message as a thrown exception, while a
                // failed status shows the server's own Message.
                if (apiResponse == null)
                {
                    this.ViewModel.IsBusy = false;
                    await this.DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
                }
                else if (!apiResponse.IsSuccessStatusCode)
                {
                    this.ViewModel.IsBusy = false;
                    await this.DisplayAlert("Validation Error", apiResponse.Message, "Re-try");
                }
                else
                {
                    // On success IsBusy stays set until the user dismisses this alert; only then
                    // is the list reloaded through LoadMyChallengesCommand with a null parameter.
                    await this.DisplayAlert("Success", "Challenge Accepted", "Ok");

                    this.ViewModel.IsBusy = false;
                    this.ViewModel.LoadMyChallengesCommand.Execute(null);
                }
            }
            catch (Exception)
            {
                // The loading view is null here if DisplayLoading itself threw, so it is closed
                // only when it was actually created.
                if (displayLoadingView != null)
                {
                    await displayLoadingView.InvokeClose();
                }

                this.ViewModel.IsBusy = false;
                await this.DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
            }
        }

        /// <summary>
        /// Follows the same steps as OnAcceptChallenge, including the IsBusy guard, the loading
        /// view and the three result branches, but calls DenyChallenge and uses the deny wording.
        /// </summary>
        private async void OnDenyChallenge(object sender, EventArgs e)
        {
            var btn = (Button)sender;

            var item = (MyChallengesDto)btn.BindingContext;

            if (this.ViewModel.IsBusy)
            {
                return;
            }

            if (!await this.DisplayAlert(string.Empty, "Are you sure you wish to deny this challenge?", "Yes", "No"))
            {
                return;
            }

            this.ViewModel.IsBusy = true;

            DisplayLoadingView displayLoadingView = null;
            try
            {
                displayLoadingView = await this.DisplayLoading(
                                         "Deny Challenge",
                                         "Please wait while changes are being saved",
                                         "Ok");

                GenericApiModel apiResponse = new GenericApiModel();

                apiResponse = await vm.DenyChallenge(item.ChallengeId);

                if (displayLoadingView != null)
                {
                    await displayLoadingView.InvokeClose();
                }

                if (apiResponse == null)
                {
                    this.ViewModel.IsBusy = false;
                    await this.DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
                }
                else if (!apiResponse.IsSuccessStatusCode)
                {
                    this.ViewModel.IsBusy = false;
                    await this.DisplayAlert("Validation Error", apiResponse.Message, "Re-try");
                }
                else
                {
                    await this.DisplayAlert("Success", "Challenge Denied", "Ok");

                    this.ViewModel.IsBusy = false;
                    this.ViewModel.LoadMyChallengesCommand.Execute(null);
                }
            }
            catch (Exception)
            {
                // As in the accept handler, the view is closed only if DisplayLoading returned
                // before the failure.
                if (displayLoadingView != null)
                {
                    await displayLoadingView.InvokeClose();
                }

                this.ViewModel.IsBusy = false;
                await this.DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
            }
        }
    }
}
