using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DaltaFen.ApplicationSettings;
using DaltaFen.Cells;
using DaltaFen.CustomControl;
using DaltaFen.Helpers;
using DaltaFen.Models;
using DaltaFen.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace DaltaFen.Views.MyChallenges.ReportScore
{
    public partial class ReportScorePage : ReportScorePageXaml
    {
        public static ReportScoreViewModel vm = null;
        public static ReportScorePage _page = null;
        public static bool IsWizardStarted { get; set; }
        public static IList<Page> PagesToRemove { get; set; }
        public ReportScorePage(bool isWizard)
        {
            InitializeComponent();
            _page = this;
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            PagesToRemove = new List<Page>();
            IsWizardStarted = isWizard;
        }

        private void SetToolBarItems()
        {
            ToolbarItems.Clear();

            var saveItem = new ToolbarItem()
            {
                Text = "SAVE",
            };

            saveItem.Clicked += (o, ea) => SubmitScorecardBtn_OnClicked(o, ea);

            ToolbarItems.Add(saveItem);
        }

        protected override void OnDisappearing()
        {
            if (vm.WinnerId.HasValue)
            {
                IsWizardStarted = false;
            }
            base.OnDisappearing();
        }

        public async void BackToMyChallenges()
        {
            var toShow = App.GoToMyChallenge;
            App.GoToMyChallenge = false;
            await Navigation.PopAsync(false);
            if (toShow)
                MessagingCenter.Send<MasterPage, MasterPageItem>(App.Master, "Navigate", App.Master.Menu[0]);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            vm.IsWizardStarted = IsWizardStarted;
            SetToolBarItems();
            MainActivityIndicator.IsRunning = true;

            var backButtonTitle = ".Report Score Challenge Against Title";
            if(ReportScorePage.IsWizardStarted)
            {
                backButtonTitle = "Discard the new rung match?\r\nIf you go back to Player Rungs, the rung detail will still show the rung that ejachallenger is still in.\r\nHowever, the matches module will not have a match to equated after you leave. Do you want to continue?";
           
                RedirectToNumberOfSetsPage();
            }
            var disExecuting = false; //this is to prevent double click
            indicator.IsRunning = true;
            SaveButton.Clicked += async (obj, args) =>
            {
                if (disExecuting)
                {
                    return;
                }
                disExecuting = true;
                if (ReportScorePage.IsWizardStarted)
                {
                    var answer = await DisplayAlert("Discard the new rung match?", backButtonTitle, "Yes", "No"); //this is how to detect if android device back button is pressed because it is overriden by android os to alert the User
                    if (!answer)
                    {
                        indicator.IsRunning = false;
                        disExecuting = false;
                        return;
                    }
                    RedirectToMatchStatusPage();
                    indicator.IsRunning = false;
                    disExecuting = false;
                    return;
                }
                indicator.IsRunning = false;
                disExecuting = false;
            };
        }

        public static async void RedirectToNumberOfSetsPage()
        {
            await Task.Delay(1500);
            if (ReportScorePage._page != null)
            {
                var page = new NumberOfSetsPage();
                ReportScorePage._page.Navigation.InsertPageBefore(page, ReportScorePage._page);

            }
        }

        private async void RedirectToWinnerPage(bool isWizardStarted = false)
        {

            await Task.Delay(1000);
            Page pageToRedirect = null;

            if (isWizardStarted)
            {
                #if DEBUG
                var msg = "New Flow for Instant Match";
                await DisplayAlert("Testing...!", msg, "OK");
                #endif
                pageToRedirect = new WinnerPage(vm.Match,PageMode.Wizard);
            }
            if (pageToRedirect != null)
                await Navigation.PushAsync(pageToRedirect);
        }

        public static async void RedirectToMatchStatusPage()
        {
            await Task.Delay(1500);
            if (ReportScorePage._page != null)
            {
#if DEBUG
                    var msg = "New Flow for Instant Match";
                    await _page.DisplayAlert("Testing...!", msg, "OK");
#endif
                var page = new MatchStatusPage();
                await _page.Navigation.PushAsync(page, animated: true);
            }
        }

    }
}
