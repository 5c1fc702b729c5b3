/*
 * Handles the Submit button on the score-report page. It checks each set's score against the
 * ladder rules in Data and asks the user to confirm. It then builds one score string from the Sets
 * list and maps MatchStatusId to an outcome name. Both go to SubmitScorecard. On success it pushes
 * a new IssueChallengePage and drops the report and challenge-list pages from the navigation
 * stack. IsBusy guards against a second submission while one is in flight, and every failure path
 * clears it.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Extensions;
using DaltaFen.Code.Extensions;
using DaltaFen.Code.Services;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Views.Base.CustomSelectListItem;
using DaltaFen.Views.Common.PopUps;
using DaltaFen.Views.MyChallenges.ReportScore.ViewModels;
using DaltaFen.Views.MyCurrentLadder.IssueChallenge;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.MyChallenges.ReportScore
{
    public partial class ReportScorePage : ReportScorePageXaml
    {
        private async void BtnSubmit_OnClicked(object sender, EventArgs e)
        {
            // IsBusy only becomes true after the user confirms, so this ignores taps made while a
            // submission is already running.
            if (this.ViewModel.IsBusy)
                return;

            // A winner must be chosen, and this check is also what lets WinnerId.Value be read
            // further down.
            if (vm.WinnerId == null)
            {
                await DisplayAlert("Validation Error", "Please select a winner", "Re-try");
                this.ViewModel.IsBusy = false;
                return;
            }

            // Scores are validated only when MatchStatusId is 0, the played-through outcome. Other
            // statuses, and a null status, skip straight to confirmation.
            if (vm.MatchStatusId == 0)
            {
                for (int i = 0; i < vm.Sets.Count; i++)
                {
                    var vmSet = vm.Sets[i];

                    if (!vmSet.SetTieBreakerOnly)
                    {
                        if (vmSet.WinnerScore == vmSet.LoserScore)
                        {
                            await DisplayAlert("Validation Error", "Score is Invalid. Please review.", "Re-try");
                            this.ViewModel.IsBusy = false;
                            return;
                        }

                        // Rejects a set where neither side reached the minimum games to win or the
                        // set maximum. For example, with a minimum of 6 and a maximum of 7, 4-3
                        // fails and 6-4 passes.
                        if ((vmSet.WinnerScore < vm.Data.MinimumIndividualGamesToWinSet
                             && vmSet.LoserScore < vm.Data.MinimumIndividualGamesToWinSet)
                            && (vmSet.WinnerScore < vm.Data.MaximumIndividualWinsInSet
                                && vmSet.LoserScore < vm.Data.MaximumIndividualWinsInSet))
                        {
                            await DisplayAlert("Validation Error", "Score is Invalid. Please review.", "Re-try");
                            this.ViewModel.IsBusy = false;
                            return;
                        }

                        // Absolute game difference, whichever side scored higher.
                        var differential = vmSet.WinnerScore > vmSet.LoserScore ? vmSet.WinnerScore - vmSet.LoserScore : vmSet.LoserScore - vmSet.WinnerScore;

                        if (!vmSet.SetTieBreakerOnly)
                        {
                            // A margin below the required differential is allowed only when one
                            // side reached the set maximum. With a differential of 2 and a maximum
                            // of 7, 6-5 is rejected and 7-6 is accepted.
                            if (differential < vm.Data.WinningGameDifferential
                                && (vmSet.WinnerScore < vm.Data.MaximumIndividualWinsInSet
                                    && vmSet.LoserScore < vm.Data.MaximumIndividualWinsInSet))
                            {
                                await DisplayAlert("Validation Error", "Score is Invalid. Please review.", "Re-try");
                                this.ViewModel.IsBusy = false;
                                return;
                            }
                        }
                    }
                    else if (vmSet.LoserTieBreaker == vmSet.WinnerTieBreaker)
                    {
                        await DisplayAlert("Validation Error", "Score is Invalid. Please review.", "Re-try");
                        this.ViewModel.IsBusy = false;
                        return;
                    }
                }
            }

            // Declining returns without touching IsBusy, so the user can edit and submit again.
            var confirm = await DisplayAlert(string.Empty, $"You are about to submit a match result with {vm.WinnerName} as the winner.  Please click YES to submit.", "Yes", "No");

            if (!confirm)
                return;

            this.ViewModel.IsBusy = true;

            GenericApiModel postScore = null;

            DisplayLoadingView loading = null;

            try
            {
                loading = await this.DisplayLoading("Submit Scorecard", "Please wait while changes are being saved", "Ok");

                var submission = string.Empty;
                var matchOutcome = string.Empty;

                // Statuses 0 to 4 map to fixed outcome names; any other value sends an empty
                // outcome.
                if (vm.MatchStatusId == 0)
                    matchOutcome = "PlayedThrough";

                if (vm.MatchStatusId == 1)
                    matchOutcome = "CourtTimeExpired";

                if (vm.MatchStatusId == 2)
                    matchOutcome = "NoShow";

                if (vm.MatchStatusId == 3)
                    matchOutcome = "Forfeit";

                if (vm.MatchStatusId == 4)
                    matchOutcome = "Injury";

                // Sets are appended in list order. Regular sets are joined by a bare comma, and
                // tiebreak-only sets add ", (w-l)" after the first entry. With a maximum of 7,
                // sets 6-4 and 7-6 with a 7-5 tiebreak give "6-4,7-6 (7-5)".
                foreach (var vmSet in vm.Sets)
                {
                    if (submission.IsEmptyString())
                    {
                        if (vmSet.SetTieBreakerOnly)
                        {
                            submission += $" ({vmSet.WinnerTieBreaker}-{vmSet.LoserTieBreaker})";
                        }
                        else
                        {
                            submission = $"{vmSet.WinnerScore}-{vmSet.LoserScore}";

                            // The tiebreak is added only for a maximum versus maximum-minus-one
                            // score, in either order.
                            if ((vmSet.WinnerScore == vm.Data.MaximumIndividualWinsInSet
                                    && vmSet.LoserScore == vm.Data.MaximumIndividualWinsInSet - 1)
                                ||
                                (vmSet.LoserScore == vm.Data.MaximumIndividualWinsInSet
                                 && vmSet.WinnerScore == vm.Data.MaximumIndividualWinsInSet - 1))
                            {
                                submission += $" ({vmSet.WinnerTieBreaker}-{vmSet.LoserTieBreaker})";
                            }
                        }
                    }
                    else
                    {
                        if (vmSet.SetTieBreakerOnly)
                        {
                            submission += $", ({vmSet.WinnerTieBreaker}-{vmSet.LoserTieBreaker})";
                        }
                        else
                        {
                            submission += $",{vmSet.WinnerScore}-{vmSet.LoserScore}";

                            if ((vmSet.WinnerScore == vm.Data.MaximumIndividualWinsInSet
                                 && vmSet.LoserScore == vm.Data.MaximumIndividualWinsInSet - 1)
                                ||
                                (vmSet.LoserScore == vm.Data.MaximumIndividualWinsInSet
                                 && vmSet.WinnerScore == vm.Data.MaximumIndividualWinsInSet - 1))
                            {
                                submission += $" ({vmSet.WinnerTieBreaker}-{vmSet.LoserTieBreaker})";
                            }
                        }
                    }
                }

                // The loading popup is closed before any result alert so the alert is not hidden
                // behind it.
                postScore = await vm.SubmitScorecard(vm.ChallengeId, submission, matchOutcome, vm.WinnerId.Value);
                if (loading != null)
                    await loading.InvokeClose();
                // A null result is treated as an unexpected error and the page stays open for a
                // retry.
                if (postScore == null)
                {
                    this.ViewModel.IsBusy = false;
                    await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
                    return;
                }

                // The server's message is shown as-is when the status code is not a success.
                if (!postScore.IsSuccessStatusCode)
                {
                    this.ViewModel.IsBusy = false;
                    await DisplayAlert("Validation Error", postScore.Message, "Re-try");
                    return;
                }

                await DisplayAlert("Success", "Score Posted.", "Ok");

                var issueChallengePage = new IssueChallengePage()
                {
                    Title = vm.Data.LadderName
                };

                // The new view model shares this page's Navigation and carries the ladder id on.
                var issueChallengeViewModel = new IssueChallengeViewModel
                {
                    Title = issueChallengePage.Title,
                    Navigation = this.Navigation,
                    LadderId = vm.LadderId
                };

                issueChallengePage.BindingContext = issueChallengeViewModel;

                await vm.Navigation.PushAsync(issueChallengePage);

                // Removal happens after the push, so the user is never left on an empty stack.
                // Back from the new page then skips the report page and the challenge list. Only
                // the first match of each type is removed.
                var itemToRemove = vm.Navigation.NavigationStack.FirstOrDefault(c => c.GetType() == typeof(ReportScorePage));

                if (itemToRemove != null)
                    vm.Navigation.RemovePage(itemToRemove);

                var pageToRemove = vm.Navigation.NavigationStack.FirstOrDefault(c => c.GetType() == typeof(MyChallengesPage));

                if (pageToRemove != null)
                    vm.Navigation.RemovePage(pageToRemove);

            }
            catch (Exception exception)
            {
                // Any exception closes the loading popup and clears IsBusy so the user can try
                // again.
                if (loading != null)
                    await loading.InvokeClose();

                this.ViewModel.IsBusy = false;
                await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
            }
        }
    }
}
