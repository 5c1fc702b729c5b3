/*
 * Shows the user's current ladders and opens a new page for each action. The view model reloads
 * the list every time the page appears. Each handler takes the VmCurrentLadder it acts on from a
 * button's binding context or from the list's selection. It then builds the target page and a new
 * view model carrying that ladder's id and this page's Navigation, binds them together and pushes
 * the page. Exceptions in the handlers are caught and ignored.
 */
using System;
using DaltaFen.Views.MyCurrentLadder.IssueChallenge;
using DaltaFen.Views.MyCurrentLadder.LadderDetails;
using DaltaFen.Views.MyCurrentLadder.ProposeMatch;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.MyCurrentLadder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyCurrentLadderPage : MyCurrentLadderPageXaml
    {

        #region Fields & Properties

        public static MyCurrentLadderViewModel vm;

        #endregion

        #region Constructor

        public MyCurrentLadderPage()
        {
            InitializeComponent();
            // Pages pushed from this one show a back button with no title text.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        #endregion

        #region Events

        /// <summary>
        ///     Occurs when the page is appearing.
        /// </summary>
        protected override void OnAppearing()
        {
            // This runs on each appearance, including a return from a pushed page, so the list is
            // reloaded after any change made there.
            ViewModel.LoadMyCurrentLadderCommand.Execute(null);
            base.OnAppearing();
        }

        private async void IssueChallengeBtn_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // The cast expects the button's binding context to be a VmCurrentLadder. Any other
                // type, or a null context, throws, and the empty catch ends the handler without
                // navigating.
                var ladder = (Models.ApiModels.MyCurrentLadderModels.VmCurrentLadder)((Button)sender).BindingContext;

                var rankingAndChallengePage = new IssueChallengePage
                {
                    Title = ladder.Name
                };

                // The view model shares this page's Navigation, so pages it pushes go onto the
                // same stack.
                var rankingAndChallengeViewModel = new IssueChallengeViewModel
                {
                    Title = rankingAndChallengePage.Title,
                    LadderId = ladder.LadderId,
                    Navigation = Navigation
                };

                rankingAndChallengePage.BindingContext = rankingAndChallengeViewModel;

                await Navigation.PushAsync(rankingAndChallengePage);
            }
            catch (Exception)
            {
            }
        }

        private async void ProposeMatchBtn_OnClicked(object sender, EventArgs e)
        {
            try
            {
                var item = (Models.ApiModels.MyCurrentLadderModels.VmCurrentLadder)((Button)sender).BindingContext;
                // This title is fixed, unlike the challenge page, which is titled with the ladder
                // name.
                var opponentsListPage = new ProposeMatchPage
                {
                    Title = "Propose Match"
                };

                var opponentListViewModel = new ProposeMatchViewModel
                {
                    Title = opponentsListPage.Title,
                    LadderId = item.LadderId,
                    Navigation = Navigation
                };

                opponentsListPage.BindingContext = opponentListViewModel;

                await Navigation.PushAsync(opponentsListPage);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        private async void LadderList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (sender is ListView listView)
            {
                try
                {
                    // Clearing the selection at the end raises this event again with SelectedItem
                    // null. In that call, reading item.Name throws, the catch ends it, and no page
                    // is pushed.
                    var item = (Models.ApiModels.MyCurrentLadderModels.VmCurrentLadder)listView.SelectedItem;

                    var ladderDetailsPage = new LadderDetailsPage
                    {
                        Title = $"{item.Name} Details"
                    };

                    var ladderDetailsViewModel = new LadderDetailsViewModel
                    {
                        Title = ladderDetailsPage.Title,
                        LadderId = item.LadderId,
                        Navigation = Navigation
                    };

                    ladderDetailsPage.BindingContext = ladderDetailsViewModel;

                    await Navigation.PushAsync(ladderDetailsPage);

                    // ItemSelected fires only when the selection changes, so clearing it lets the
                    // same row be tapped again. This runs only after the push has completed.
                    listView.SelectedItem = null;
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
