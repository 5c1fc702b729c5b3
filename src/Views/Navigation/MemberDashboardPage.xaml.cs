/*
 * Runs the member dashboard page: each time it appears it binds its view model to its navigation,
 * loads the dashboard and rebuilds a refresh toolbar button that reloads it. Tapping a menu entry
 * maps the entry's page type to a new page with a new view model on the same navigation stack,
 * pushes it, and then clears the list selection. A static field holds the view model of the
 * dashboard that last appeared. Static helpers use it to trim that navigation stack and push a
 * fresh My Challenges or Issue Challenge page, or to drop Report Score pages, so they can act only
 * after a dashboard has appeared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaltaFen.Views.AllMatches;
using DaltaFen.Views.AllPayments;
using DaltaFen.Views.JoinLadder;
using DaltaFen.Views.MyChallenges;
using DaltaFen.Views.MyChallenges.ReportScore;
using DaltaFen.Views.MyCurrentLadder;
using DaltaFen.Views.MyCurrentLadder.IssueChallenge;
using DaltaFen.Views.MyCurrentLadder.LadderDetails;
using DaltaFen.Views.MyProfile;
using DaltaFen.Views.Navigation.ViewModels;
using Xamarin.Forms;

namespace DaltaFen.Views.Navigation
{
    /// <summary>
    /// Closes the generic base page over the dashboard view model, so the partial page class below
    /// has a non-generic base type.
    /// </summary>
    public abstract class MemberDashboardPageXaml : DaltaFen.Views.Base.ModelBoundContentPage<MemberDashboardPageViewModel>
    {
    }
	public partial class MemberDashboardPage : MemberDashboardPageXaml
    {
        /// <summary>
        /// Shared by every instance and overwritten on each appearance, so the static helpers below
        /// always act on the last dashboard shown.
        /// </summary>
        public static MemberDashboardPageViewModel vm;
        public MemberDashboardPage ()
		{
			InitializeComponent ();
            // Remove 'Back' string from the 'Back' button of the NavigationPage
            NavigationPage.SetBackButtonTitle(this, string.Empty);
		}

	    protected override void OnAppearing()
	    {
            try
            {
                // Stored before anything else, so the static helpers can reach this view model
                // even if a later step throws.
                vm = ViewModel;
                // View models built in the tap handler take their navigation from here, so pages
                // they push land on this page's stack.
                ViewModel.Navigation = this.Navigation;
                ViewModel.LoadCommand.Execute(null);
                // An exception in any step here is swallowed, and every step after it,
                // base.OnAppearing included, is then skipped.
                this.SetToolBarItems();
                base.OnAppearing();
            }
            catch (Exception)
            {
            }
		}

        private void SetToolBarItems()
        {
            // OnAppearing runs on every appearance, including a return from a pushed page, so the
            // toolbar is cleared first to keep a single refresh button.
            this.ToolbarItems.Clear();

            var refreshMenuItem = new ToolbarItem
            {
                Icon = "refresh_32.png"
            };

            refreshMenuItem.Clicked += (o, ea) =>
            {
                                      RefreshBtn_OnClicked(o, ea);
            };

            this.ToolbarItems.Add(refreshMenuItem);
        }

      
		/// <summary>
		/// Handles the Clicked event of the RefreshBtn control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="ea">The <see cref="EventArgs"/> instance containing the event data.</param>
		void RefreshBtn_OnClicked(object sender, EventArgs ea)
		{
			// Reloads through the same command OnAppearing uses, without setting the navigation
			// again.
			ViewModel.LoadCommand.Execute(null);
		}

        async void NavigationItem_Tapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Reads the list's selected item rather than the tapped item from the event args,
                // and expects it to be a DashboardMenuNavigationLink.
                var selectedNav = (DashboardMenuNavigationLink) ((ListView) sender).SelectedItem;
                Page selectedPage = null;
                switch (selectedNav.PageType)
                {
                    case MemberNavPageTypeEnum.MyCurrentLadder:
                        selectedPage = new MyCurrentLadderPage {Title = "My Ladders", BindingContext = new MyCurrentLadderViewModel {Title = "My Ladders", Navigation = ViewModel.Navigation}};
                        break;
                    case MemberNavPageTypeEnum.LadderDetails:
                        // The title is built from the loaded dashboard data, so a ladder named
                        // "Spring" gives "Spring Details" on both the page and its view model.
                        selectedPage = new LadderDetailsPage
                        {
                            Title = ViewModel.DashboardData.LadderName + " Details",
                            BindingContext =
                                new LadderDetailsViewModel
                                {
                                    Title = ViewModel.DashboardData.LadderName + " Details",
                                    Navigation = ViewModel.Navigation,
                                    LadderId = ViewModel.DashboardData.LadderId
                                },
                        };
                        break;
                    case MemberNavPageTypeEnum.JoinLadder:
                        selectedPage = new JoinLadderPage
                        {
                            Title = "Join Ladder",
                            BindingContext =
                                new JoinLadderViewModel
                                {
                                    Title = "Join Ladder",
                                    Navigation = ViewModel.Navigation,
                                    BackgroundColor = Color.FromHex("#FFFFFF")
                                }
                        };
                        break;
                    case MemberNavPageTypeEnum.MyChallenges:
                        // Uses the page's Navigation, which is the same object given to
                        // ViewModel.Navigation in OnAppearing.
                        selectedPage = new MyChallengesPage
                        {
                            Title = "My Challenges",
                            BindingContext = new MyChallengesViewModel {Title = "My Challenges", Navigation = Navigation, BackgroundColor = Color.FromHex("#FFFFFF")}
                        };
                        break;
                    case MemberNavPageTypeEnum.MyRecentMatches:
                        selectedPage = new DaltaFen.Views.MyRecentMatches.MyRecentMatchesPage
                        {
                            Title = "My Results",
                            BindingContext =
                                new DaltaFen.Views.MyRecentMatches.MyRecentMatchesViewModel
                                {
                                    Title = "My Results",
                                    Navigation = ViewModel.Navigation,
                                    BackgroundColor = Color.FromHex("#FFFFFF")
                                }
                        };
                        break;
                    case MemberNavPageTypeEnum.AllMatches:
                        // With a club ladder id, the page lists only that ladder's matches, e.g.
                        // ClubLadderName "Open" gives "Open Matches". With no dashboard data or no
                        // id, the page lists all matches.
                        if (ViewModel.DashboardData != null && ViewModel.DashboardData.ClubLadderId != null)
                        {
                            selectedPage = new AllMatches.AllLadderMatches.AllLadderMatchesPage
                            {
                                Title = ViewModel.DashboardData.ClubLadderName + " Matches",
                            };
                            // The binding context is set after the page is built, so its view
                            // model can copy the title the page already has. GetValueOrDefault
                            // cannot fall back to zero here because the id was checked for null.
                            selectedPage.BindingContext = new AllMatches.AllLadderMatches.AllLadderMatchesViewModel
                            {
                                Title = selectedPage.Title,
                                LadderId = ViewModel.DashboardData.ClubLadderId.GetValueOrDefault(),
                                Navigation = Navigation
                            };
                        }
                        else
                        {
                            selectedPage = new AllMatchesPage
                            {
                                Title = "All Matches",
                                BindingContext = new AllMatchesViewModel {Title = "All Matches", Navigation = ViewModel.Navigation}
                            };
                        }
                        break;
                    case MemberNavPageTypeEnum.MyProfile:
                        selectedPage = new MyProfilePage
                        {
                            Title = "My Profile",
                            BindingContext = new MyProfileViewModel {Title = "My Profile", Navigation = ViewModel.Navigation}
                        };
                        break;
                    case MemberNavPageTypeEnum.MatchProposals:
                        selectedPage = new MatchProposals.MatchProposalsPage
                        {
                            Title = "Open Proposals",
                            BindingContext =
                                new MatchProposals.MatchProposalsViewModel
                                {
                                    Title = "Open Proposals",
                                    Navigation = ViewModel.Navigation,
                                    BackgroundColor = Color.FromHex("#FFFFFF")
                                }
                        };
                        break;
                    case MemberNavPageTypeEnum.AllPayments:
                        // Unlike the other cases, this view model is given navigation only, with
                        // no title or background color.
                        selectedPage = new AllPaymentsPage
                        {
                            Title = "Payments",
                            BindingContext = new DaltaFen.Views.AllPayments.AllPaymentsViewModel
                            {
                                Navigation = ViewModel.Navigation
                            }
                        };
                        break;
                }

                // A page type with no case leaves the page null, so nothing is pushed.
                if (selectedPage != null)
                {
                    await this.Navigation.PushAsync(selectedPage);
                }

                var list = (ListView) sender;
                // Runs after the push completes. Clearing the selection lets the same entry be
                // tapped again.
                list.SelectedItem = null;
            }
            catch (Exception)
            {
            }
            finally
            {
                
            }
        }


        public static async void ReloadMyChallengesFromScoreReport()
        {
            try
            {
                // Runs three times (i = 0, 1, 2), each time removing whatever page is then on top.
                // On a stack with fewer pages, the loop finds none and skips.
                for (int i = 0; i <= 2; i++)
                {
                    var page = vm.Navigation.NavigationStack.LastOrDefault();
                    if(page != null)
                    {
                        vm.Navigation.RemovePage(page);
                    }
                }
                // Pushed onto the trimmed stack, so My Challenges is rebuilt with a new view
                // model.
                var selectedPage = new MyChallengesPage
                {
                    Title = "My Challenges",
                    BindingContext = new MyChallengesViewModel { Title = "My Challenges", Navigation = vm.Navigation, BackgroundColor = Color.FromHex("#FFFFFF") }
                };

                await vm.Navigation.PushAsync(selectedPage);
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Declared async but awaits nothing, so it runs to completion on the calling thread.
        /// </summary>
        public static async void RemoveReportScore()
        {
            try
            {
                if (vm != null)
                {
                    // From the top down, so a removal does not shift a page not yet looked at.
                    for (int i = vm.Navigation.NavigationStack.Count - 1; i >= 0; i--)
                    {
                        var page = vm.Navigation.NavigationStack[i];
                        if (page != null)
                        {
                            // Compares exact types, so a subclass of ReportScorePage is kept.
                            if(page.GetType() == typeof(ReportScorePage))
                                vm.Navigation.RemovePage(page);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        public static async void ReloadIssueChallengePageFromReportScore(int? ladderId, string ladderName)
        {
            try
            {
                // Trims the stack in the same three steps as ReloadMyChallengesFromScoreReport
                // before pushing.
                for (int i = 0; i <= 2; i++)
                {
                    var page = vm.Navigation.NavigationStack.LastOrDefault();
                    if (page != null)
                    {
                        vm.Navigation.RemovePage(page);
                    }
                }

               // The cast throws when ladderId is null. The exception is swallowed and nothing is
               // pushed, though the three pages are already removed.
               var selectedPage = new IssueChallengePage
                {
                    Title = ladderName,
                    BindingContext = new IssueChallengeViewModel { Title = ladderName , LadderId = (int)ladderId, Navigation = vm.Navigation }
                };

                // The ladder name becomes the title of both the page and its view model.
                await vm.Navigation.PushAsync(selectedPage);
            }
            catch (Exception ex)
            {

            }

        }
	}
}
