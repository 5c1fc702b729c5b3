/*
 * Drives the score-reporting wizard: when the page appears it loads the challenge's report data
 * once, then rebuilds the option lists for players, per-set scores, match status and tie-breaks on
 * the shared `vm` view model. Each Show…Selector method pushes a CustomSelectListItemPage bound to
 * a new CustomSelectListItemViewModel, and the page's CustomSelectListItemEnum value says which
 * field is being picked. Before a push, the item that matches the current value is marked
 * IsSelected so the picker opens with it checked. The static IsWizardStarted flag links
 * OnAppearing and RedirectToWinnerPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaltaFen.Views.MyChallenges.ReportScore.ViewModels;
using DaltaFen.Code;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static DaltaFen.Views.Base.CustomSelectListItem.CustomSelectListItemViewModel;
using DaltaFen.Code.Extensions;
using DaltaFen.Views.Base.CustomSelectListItem;

namespace DaltaFen.Views.MyChallenges.ReportScore
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportScorePage : ReportScorePageXaml
    {
        public ReportScorePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must assign `vm` before anything else, because the rest of the method and every selector
        /// read the static `vm` rather than ViewModel. Any exception, from the API call or from
        /// list building, ends in the retry alert below.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                vm = ViewModel;

                // Once RedirectToWinnerPage has set the flag, appearing again skips all rebuilding
                // and leaves for My Challenges.
                if (IsWizardStarted)
                {
                    base.OnAppearing();
                    this.BackToMyChallenges();
                    return;
                }

                // Report data is fetched only when absent, so later appearances reuse the loaded
                // Data rather than calling the API again.
                if (this.ViewModel.Data == null)
                {
                    this.ViewModel.Data = await App.ApiManager.GetReportScore(this.ViewModel.LadderId, this.ViewModel.ChallengeId);
                }

                // Each player's Value string becomes the integer Id that WinnerId is later matched
                // against. A Value that is not numeric makes Convert.ToInt32 throw, which leads to
                // the alert.
                this.ViewModel.CustomList = ReportScorePage.vm.Data.PlayersList.Select(x => new VmCustomSelectListItem() { Id = Convert.ToInt32(x.Value), Label = x.Text }).ToList();

                this.ViewModel.ScoreList = new List<VmCustomSelectListItem>();

                // The bound is inclusive, so a null maximum gives the eight scores 0 to 7, and a
                // maximum of 6 gives 0 to 6.
                for (int i = 0; i <= (ReportScorePage.vm.Data.MaximumIndividualWinsInSet ?? 7); i++)
                {
                    ReportScorePage.vm.ScoreList.Add(new VmCustomSelectListItem() { Id = i, Label = i.ToString() });
                }

                ReportScorePage.vm.MatchStatusList = new List<VmCustomSelectListItem>()
                {
                    new VmCustomSelectListItem() { Id = 0, Label = "Played Through" },
                    new VmCustomSelectListItem(){ Id = 1,Label = ("Court Time Expired")},
                    new VmCustomSelectListItem(){ Id = 2,Label = ("Opponent No Show")},
                    new VmCustomSelectListItem(){ Id = 3,Label = ("Opponent Forfeited")},
                    new VmCustomSelectListItem(){ Id = 4,Label = ("Opponent Injured")},
                };

                // A null MatchStatusId or an Id outside 0 to 4 finds no item, so MatchStatus
                // becomes null.
                ReportScorePage.vm.MatchStatus = ReportScorePage.vm.MatchStatusList.FirstOrDefault(c => c.Id == ReportScorePage.vm.MatchStatusId)?.Label;

                ReportScorePage.vm.TieBreakList = new List<VmCustomSelectListItem>();
                // Tie-break choices are fixed at 0 to 25 inclusive, which makes 26 items.
                for (int i = 0; i <= 25; i++)
                {
                    ReportScorePage.vm.TieBreakList.Add(new VmCustomSelectListItem() { Id = i, Label = i.ToString() });
                }

                // With no winner chosen yet, the wizard starts at the winner picker. Otherwise the
                // page shows the sets it already has.
                if (ReportScorePage.vm.WinnerName.IsEmpty())
                {
                    this.RedirectToWinnerPage(isWizardStarted: true);
                }
                else
                {
                    DisplaySets();
                    this.SetToolBarItems();
                }

                base.OnAppearing();
            }
            catch (Exception)
            {
                await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
            }
        }

        /// <summary>
        /// Builds the winner picker from the player list made in OnAppearing, so it needs that list
        /// and Data to exist first.
        /// </summary>
        private async void RedirectToWinnerPage(bool isWizardStarted = false)
        {
            try
            {

                // Set before the push, so when the picker returns and this page appears again,
                // OnAppearing sees the flag.
                ReportScorePage.IsWizardStarted = isWizardStarted;

                var customSelectListItemPage = new CustomSelectListItemPage() { Title = "Winner" };

                // Marks the current winner in the shared CustomList itself, so the same item
                // objects carry the check into the picker.
                if (ViewModel.WinnerId.HasValue)
                {
                    var winner = ReportScorePage.vm.CustomList.FirstOrDefault(c => c.Id == ViewModel.WinnerId.Value);
                    if(winner != null)
                    {
                        winner.IsSelected = true;
                    }
                    
                }

                var customSelectListItemViewModel = new CustomSelectListItemViewModel()
                {
                    Title = customSelectListItemPage.Title,
                    Navigation = ViewModel.Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.WinnerName,
                    CustomList = ReportScorePage.vm.CustomList,
                    LadderId = ReportScorePage.vm.LadderId,
                    LadderName = ReportScorePage.vm.Data.LadderName
                };

                customSelectListItemPage.BindingContext = customSelectListItemViewModel;

                // A failure while building or pushing the picker is caught below and nothing is
                // shown.
                await ViewModel.Navigation.PushAsync(customSelectListItemPage);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Offers a count of sets from MaxSets up to NumberOfSets inclusive. For example, 2 and 3
        /// give the options 2 and 3, and if MaxSets is larger than NumberOfSets the list is empty.
        /// </summary>
        private async void ShowSetsToAddSelector()
        {
            try
            {
                var customSelectListItemPage = new CustomSelectListItemPage() { Title = "Select Number of Sets Played" };

                var intList = new List<VmCustomSelectListItem>();
                for (var i = ReportScorePage.vm.Data.MaxSets; i <= ReportScorePage.vm.Data.NumberOfSets; i++)
                {
                    intList.Add(new VmCustomSelectListItem() { Id = i, Label = i.ToString() });
                }

                // If SetsToAdd is not in the range, no item is marked.
                var selectedSets = ReportScorePage.vm.SetsToAdd;
                var setsItem = intList.FirstOrDefault(c => c.Id == selectedSets);
                if (setsItem != null)
                {
                    setsItem.IsSelected = true;
                }

                var customSelectListItemViewModel = new CustomSelectListItemViewModel()
                {
                    Title = customSelectListItemPage.Title,
                    Navigation = ReportScorePage.vm.Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.NumberOfSets,
                    CustomList = intList,
                    LadderId = ReportScorePage.vm.LadderId,
                    LadderName = ReportScorePage.vm.Data.LadderName
                };

                customSelectListItemPage.BindingContext = customSelectListItemViewModel;

                await ReportScorePage.vm.Navigation.PushAsync(customSelectListItemPage);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike the other pickers this one shows a NEXT bottom button and passes no ladder
        /// details.
        /// </summary>
        private async void ShowMatchStatusSelector()
        {
            try
            {
      
                var customSelectListItemPage = new CustomSelectListItemPage() { Title = "Match Status" };

                // A missing status is stored as 0, which is "Played Through", so that item is the
                // one pre-checked.
                if (ReportScorePage.vm.MatchStatusId == null)  ReportScorePage.vm.MatchStatusId = 0;
                
                var setsItem = vm.MatchStatusList.FirstOrDefault(c => c.Id == ReportScorePage.vm.MatchStatusId);
                if (setsItem != null)
                {
                    setsItem.IsSelected = true;
                }

                var customSelectListItemViewModel = new CustomSelectListItemViewModel()
                {
                    Title = customSelectListItemPage.Title,
                    Navigation = ReportScorePage.vm.Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.MatchStatus,
                    CustomList = vm.MatchStatusList,
                    BottomButton = true,
                    ButtonText = "NEXT"
                };

                customSelectListItemPage.BindingContext = customSelectListItemViewModel;

                await ReportScorePage.vm.Navigation.PushAsync(customSelectListItemPage);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// `i` indexes vm.Sets. An index outside it throws, which the empty catch absorbs, so no
        /// page is pushed.
        /// </summary>
        private async void ShowWinnerSelector(int i)
        {

            try
            {
                var customSelectListItemPage = new CustomSelectListItemPage() { Title = "Winner Score" };

                var selectedWinner = vm.Sets[i].WinnerScore;
                var winnerItem = vm.ScoreList.FirstOrDefault(c => c.Id == selectedWinner);
                if (winnerItem != null)
                {
                    winnerItem.IsSelected = true;
                }

                // UniqueId carries the set index so the picker's result can be tied back to
                // vm.Sets[i]. This method uses the page's own Navigation, not the view model's.
                var customSelectListItemViewModel = new CustomSelectListItemViewModel()
                {
                    Title = customSelectListItemPage.Title,
                    Navigation = this.Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.WinnerScore,
                    CustomList = vm.ScoreList,
                    UniqueId = i
                };

           
                customSelectListItemPage.BindingContext = customSelectListItemViewModel;

                await this.Navigation.PushAsync(customSelectListItemPage);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// The loser choices depend on the set's winner score, so the winner score should be picked
        /// first.
        /// </summary>
        private async void ShowLoseSelector(int i)
        {

            try
            {
                var selectedWinner = vm.Sets[i].WinnerScore;

                var customSelectListItemPage = new CustomSelectListItemPage() { Title = "Loser Score" };

                var loserScore = vm.Sets[i].LoserScore;
                // The item is marked in the shared ScoreList. If the stored loser score is not
                // below the winner score, that item is filtered out below and nothing shows as
                // checked.
                var loserItem = vm.ScoreList.FirstOrDefault(c => c.Id == loserScore);
                if (loserItem != null)
                {
                    loserItem.IsSelected = true;
                }

                // Only scores strictly below the winner's are offered. For example, a winner score
                // of 6 gives 0 to 5, and a winner score of 0 or none gives an empty list.
                var customSelectListItemViewModel = new CustomSelectListItemViewModel()
                {
                    Title = customSelectListItemPage.Title,
                    Navigation = this.Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.LoserScore,
                    CustomList = vm.ScoreList.Where(x=> x.Id < selectedWinner).ToList(),
                    UniqueId = i
                };

                customSelectListItemPage.BindingContext = customSelectListItemViewModel;

                await this.Navigation.PushAsync(customSelectListItemPage);
            }
            catch (Exception)
            {
            }
        }
    }
}
