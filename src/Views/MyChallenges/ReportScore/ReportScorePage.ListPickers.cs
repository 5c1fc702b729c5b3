/*
 * Opens a selection-list page for one field of the score report: the winner, the match status, a
 * set's winner or loser tie-break score, or a set's loser score. Each handler finds the entry in a
 * list held by `vm` whose `Id` equals the value currently stored for that field and sets its
 * `IsSelected` flag. It then wraps that same list in a `CustomSelectListItemViewModel` whose enum
 * value names the field, and pushes the page onto this page's `Navigation` stack. The handlers are
 * `async void` and catch every exception without action, so a failure in any of them simply leaves
 * no page pushed.
 */
using System;
using System.Linq;

using DaltaFen.Models.ApiModels;
using DaltaFen.Views.Base.CustomSelectListItem;
using DaltaFen.Views.Common.PopUps;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace DaltaFen.Views.MyChallenges.ReportScore
{
    /// <summary>
    /// Report score page.
    /// </summary>
    public partial class ReportScorePage : ReportScorePageXaml
    {
        /// <summary>
        /// Winners the clicked.
        /// </summary>
        private async void WinnerClicked()
        {
            // Any exception here, including a failed push, is swallowed, because an `async void`
            // method has no caller that could observe it.
            try
            {
                var listPage = new CustomSelectListItemPage
                {
                    Title = "Winner"
                };

                // `WinnerId` is nullable, so `.Value` is read only after this check; with no
                // winner stored, no entry is flagged.
                if (vm.WinnerId != null)
                {
                    // `FirstOrDefault` yields null when no `Id` matches, and the null check below
                    // then skips the flag.
                    var winner = vm.CustomList.FirstOrDefault(c =>
                        c.Id == vm.WinnerId.Value);

                    if (winner != null)
                    {
                        winner.IsSelected = true;
                    }
                }

                // `CustomList` receives the same `vm.CustomList` instance whose entry was just
                // flagged, so the picker shows that entry as selected. `Title` is copied from the
                // page so the page and its view model carry the same text.
                var viewModel = new CustomSelectListItemViewModel
                {
                    Title = listPage.Title,
                    Navigation = Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.WinnerName,
                    CustomList = vm.CustomList
                };

                listPage.BindingContext = viewModel;
                // The new page goes onto this page's own navigation stack and is passed that same
                // `Navigation` in its view model.
                await Navigation.PushAsync(listPage);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Matches the status clicked.
        /// </summary>
        private async void MatchStatusClicked()
        {
            try
            {
                var listPage = new CustomSelectListItemPage
                {
                    Title = "Match Status"
                };

                // `MatchStatusId` is compared directly, with no null guard, unlike the winner
                // lookup above.
                var matchStatus = vm.MatchStatusList.FirstOrDefault(c =>
                    c.Id == vm.MatchStatusId);

                if (matchStatus != null)
                {
                    matchStatus.IsSelected = true;
                }

                var viewModel = new CustomSelectListItemViewModel
                {
                    Title = listPage.Title,
                    Navigation = Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.MatchStatus,
                    CustomList = vm.MatchStatusList
                };

                listPage.BindingContext = viewModel;
                await Navigation.PushAsync(listPage);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Winner tie breaker clicked.
        /// </summary>
        /// <param name="i">The index.</param>
        private async void WinnerTieBreakerClicked(int i)
        {
            try
            {
                var listPage = new CustomSelectListItemPage
                {
                    Title = "Winner Tie Break Score"
                };

                // `i` indexes `vm.Sets`; an index outside the list throws here, the catch swallows
                // it, and no picker opens.
                var winnerTieBreak = vm.Sets[i].WinnerTieBreaker;

                // Winner and loser tie-break pickers search the same `vm.TieBreakList`, so a flag
                // set by one is still on that shared list when the other opens.
                var item = vm.TieBreakList.FirstOrDefault(c =>
                    c.Id == winnerTieBreak);

                if (item != null)
                {
                    item.IsSelected = true;
                }

                // `UniqueId` carries the set index `i` to the list view model; only the three
                // per-set pickers set it, and the winner and match-status pickers leave it unset.
                var viewModel = new CustomSelectListItemViewModel
                {
                    Title = listPage.Title,
                    Navigation = Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.WinnerTieBreak,
                    CustomList = vm.TieBreakList,
                    UniqueId = i
                };

                listPage.BindingContext = viewModel;
                await Navigation.PushAsync(listPage);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loser tie breaker clicked.
        /// </summary>
        /// <param name="i">The index.</param>
        private async void LoserTieBreakerClicked(int i)
        {
            try
            {
                var listPage = new CustomSelectListItemPage
                {
                    Title = "Loser Tie Break Score"
                };

                // This reads `LoserTieBreaker` from the indexed set, which is the only lookup
                // difference from the winner tie-break handler.
                var loserTieBreak = vm.Sets[i].LoserTieBreaker;

                var item = vm.TieBreakList.FirstOrDefault(c =>
                    c.Id == loserTieBreak);

                if (item != null)
                {
                    item.IsSelected = true;
                }

                var viewModel = new CustomSelectListItemViewModel
                {
                    Title = listPage.Title,
                    Navigation = Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.LoserTieBreak,
                    CustomList = vm.TieBreakList,
                    UniqueId = i
                };

                listPage.BindingContext = viewModel;
                await Navigation.PushAsync(listPage);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loser score clicked.
        /// </summary>
        /// <param name="i">The index.</param>
        private async void LoserScoreClicked(int i)
        {
            try
            {
                var listPage = new CustomSelectListItemPage
                {
                    Title = "Loser Score"
                };

                // For example, if set 2 has a stored `LoserScore` of 4, the entry in `ScoreList`
                // with `Id` 4 is the one flagged.
                var loserScore = vm.Sets[i].LoserScore;

                var item = vm.ScoreList.FirstOrDefault(c =>
                    c.Id == loserScore);

                if (item != null)
                {
                    item.IsSelected = true;
                }

                // `LoserScore` as the enum value, together with `UniqueId`, identifies which field
                // and which set this picker was opened for.
                var viewModel = new CustomSelectListItemViewModel
                {
                    Title = listPage.Title,
                    Navigation = Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.LoserScore,
                    CustomList = vm.ScoreList,
                    UniqueId = i
                };

                listPage.BindingContext = viewModel;
                await Navigation.PushAsync(listPage);
            }
            catch (Exception)
            {
            }
        }
    }
}
