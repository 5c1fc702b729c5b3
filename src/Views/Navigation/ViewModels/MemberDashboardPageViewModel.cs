/*
 * Loads the member dashboard and turns it into a list of navigation tiles for binding. LoadCommand
 * fetches data through App.ApiManager and stores it in DashboardData. It then calls
 * BuildDashboardLinks, which reads those counts and publishes a new DashboardLinks collection.
 * Only after both steps succeed is IsDataLoaded set to true. If the fetch fails as unauthorized,
 * the stored credentials are deleted and a login page is pushed modally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using DaltaFen.Code.Constants;
using DaltaFen.Code.Exceptions;
using DaltaFen.Code.Services;
using DaltaFen.Models.ApiModels.DashboardModels;
using DaltaFen.ViewModels;
using DaltaFen.Views.Logins;
using Xamarin.Forms;

namespace DaltaFen.Views.Navigation.ViewModels
{
    public class MemberDashboardPageViewModel : BaseViewModel
    {

        /// <summary>
        /// Resolved from DependencyService in the constructor and resolved again in the error
        /// handler if it is still null.
        /// </summary>
        ICredentialsService storeService;

		ObservableCollection<DashboardMenuNavigationLink> _dashboardLinks;
		ApiDashboardData _dashboardData;
        /// <summary>
        /// Public backing field for IsDataLoaded; writing it directly skips the change notification
        /// that the property setter raises.
        /// </summary>
        public bool _IsDataLoaded = false;

		/// <summary>
		/// Created on first access to LoadCommand and cached, so every later read returns the same
		/// Command instance.
		/// </summary>
		Command _loadCommand;

		public MemberDashboardPageViewModel() : base()
        {
            storeService = DependencyService.Get<ICredentialsService>();
        }

/// <summary>
/// The setter replaces the whole collection and raises a change, so bound views rebind to the new
/// instance rather than tracking item edits.
/// </summary>
public ObservableCollection<DashboardMenuNavigationLink> DashboardLinks
        {
            get { return _dashboardLinks; }
            set
            {
                _dashboardLinks = value;
                OnPropertyChanged(nameof(DashboardLinks));
            }
        }

        public ApiDashboardData DashboardData
        {
            get { return _dashboardData; }
            set
            {
                _dashboardData = value;
                OnPropertyChanged(nameof(DashboardData));
            }
        }

        /// <summary>
        /// Set to true only after data is fetched and tiles are built; nothing here sets it back to
        /// false.
        /// </summary>
        public bool IsDataLoaded
        {
            get { return _IsDataLoaded; }
            set
            {
                _IsDataLoaded = value;
                OnPropertyChanged(nameof(IsDataLoaded));
            }
        }

        public bool IsPoolRefresh { get; set; }

        /// <summary>
        /// Precondition: DashboardData must already be assigned, since it is read without a null
        /// check. Each tile keeps a fixed Id and takes its colour from _dashboardColors at index Id
        /// minus 1. The array therefore needs at least seven entries, and eight when the payments
        /// tile appears. Example: with zero ladders, zero joinable ladders, zero proposals and zero
        /// transactions, only the tiles with Ids 3, 4, 6 and 7 are built.
        /// </summary>
        public void BuildDashboardLinks()
        {
            var dashboardLinks = new List<DashboardMenuNavigationLink>();

            //current ladders count greater than 1
            if (DashboardData.MyCurrentLaddersCount > 1)
            {
                // With two or more ladders, the tile opens the ladder list and shows the ladder
                // count.
                dashboardLinks.Add(new DashboardMenuNavigationLink {
                    Id = 1,
                    Name = Resx.AppResources.NavigationMyCurrentLadder,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(AppColors._dashboardColors[0]),
                    Icon = ImageIcons.MyCurrentLadder,
                    PageType = MemberNavPageTypeEnum.MyCurrentLadder,
                    Count = DashboardData.MyCurrentLaddersCount,
                    CountCircleColor = Xamarin.Forms.Color.FromHex("#55000000"),
                    DisplayCount = true
                });
            }

            // With exactly one ladder, the tile is named after that ladder and opens its details
            // directly, with no count. With zero ladders, no ladder tile is added.
            if (DashboardData.MyCurrentLaddersCount == 1)
            {
                dashboardLinks.Add(new DashboardMenuNavigationLink
                {
                    Id = 1,
                    Name = DashboardData.LadderName,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(AppColors._dashboardColors[0]),
                    Icon = ImageIcons.MyCurrentLadder,
                    PageType = MemberNavPageTypeEnum.LadderDetails,
                    CountCircleColor = Xamarin.Forms.Color.FromHex("#55000000"),
                    DisplayCount = false
                });
            }

            //joinable ladders count
            if (DashboardData.JoinableLaddersCount > 0)
            {
                // The join tile is added only when at least one ladder can be joined.
                dashboardLinks.Add(new DashboardMenuNavigationLink
                {
                    Id = 2,
                    Name = Resx.AppResources.NavigationJoinLadder,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(AppColors._dashboardColors[1]),
                    Icon = ImageIcons.JoinLadder,
                    PageType = MemberNavPageTypeEnum.JoinLadder,
                    Count = DashboardData.JoinableLaddersCount,
                    CountCircleColor = Xamarin.Forms.Color.FromHex("#55000000"),
                    DisplayCount = true
                });
            }

            //displayed items
            dashboardLinks.Add(new DashboardMenuNavigationLink
            {
                Id = 3,
                Name = Resx.AppResources.NavigationMyChallenges,
                BackgroundColor = Xamarin.Forms.Color.FromHex(AppColors._dashboardColors[2]),
                Icon = ImageIcons.MyChallenges,
                PageType = MemberNavPageTypeEnum.MyChallenges,
                Count = DashboardData.PendingChallengeCount,
                CountCircleColor = Xamarin.Forms.Color.FromHex("#55000000"),
                DisplayCount = true
            });
            // Like the challenges tile above, this tile is always added with DisplayCount true,
            // even when its count is zero.
            dashboardLinks.Add(new DashboardMenuNavigationLink
            {
                Id = 4,
                Name = Resx.AppResources.NavigationMyRecentMatches,
                BackgroundColor = Xamarin.Forms.Color.FromHex(AppColors._dashboardColors[3]),
                Icon = ImageIcons.MyRecentMatches,
                PageType = MemberNavPageTypeEnum.MyRecentMatches,
                Count = DashboardData.RecentMatchCount,
                CountCircleColor = Xamarin.Forms.Color.FromHex("#55000000"),
                DisplayCount = true
            });


            // Proposals appear only when some are pending. Their badge uses an opaque six-digit
            // colour instead of the shared translucent #55000000.
            if (DashboardData.PendingProposals > 0)
            {
                //pending match proposals
                dashboardLinks.Add(new DashboardMenuNavigationLink
                {
                    Id = 5,
                    Name = Resx.AppResources.NavigationMatchProposals,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(AppColors._dashboardColors[4]),
                    Icon = ImageIcons.MatchProposals,
                    PageType = MemberNavPageTypeEnum.MatchProposals,
                    Count = DashboardData.PendingProposals,
                    CountCircleColor = Xamarin.Forms.Color.FromHex("#D50000"),
                    DisplayCount = true
                });
            }
            //all match results
            dashboardLinks.Add(new DashboardMenuNavigationLink
            {
                Id = 6,
                Name = Resx.AppResources.NavigationAllMatches,
                BackgroundColor = Xamarin.Forms.Color.FromHex(AppColors._dashboardColors[5]),
                Icon = ImageIcons.AllMatches,
                PageType = MemberNavPageTypeEnum.AllMatches,
                CountCircleColor = Xamarin.Forms.Color.FromHex("#55000000"),
                DisplayCount = false
            });

            //profile and other links

            dashboardLinks.Add(new DashboardMenuNavigationLink {
                Id = 7,
                Name = Resx.AppResources.NavigationMyProfile,
                BackgroundColor = Xamarin.Forms.Color.FromHex(AppColors._dashboardColors[6]),
                Icon = ImageIcons.MyProfile,
                PageType = MemberNavPageTypeEnum.MyProfile,
                CountCircleColor = Xamarin.Forms.Color.FromHex("#55000000"),
                DisplayCount = false
            });

            // The payments tile appears only when there are transactions. Its name is a fixed
            // string rather than an AppResources entry.
            if(DashboardData.TransactionCount > 0)
            {
                dashboardLinks.Add(new DashboardMenuNavigationLink
                {
                    Id = 8,
                    Name = "Payments",
                    BackgroundColor = Xamarin.Forms.Color.FromHex(AppColors._dashboardColors[7]),
                    Icon = ImageIcons.AllPayments,
                    PageType = MemberNavPageTypeEnum.AllPayments,
                    CountCircleColor = Xamarin.Forms.Color.FromHex("#55000000"),
                    DisplayCount = true,
                    Count = DashboardData.TransactionCount
                });
            }

            // Tiles are collected in a List first and wrapped once, so the DashboardLinks setter
            // raises a single change notification.
            DashboardLinks = new ObservableCollection<DashboardMenuNavigationLink>(dashboardLinks);

        }

        public Command LoadCommand
        {
            get { 
                return _loadCommand ?? (_loadCommand = new Command(async () => {

					// Raises CanExecuteChanged so bound controls re-query. No canExecute delegate
					// was supplied, so the command itself stays executable.
					LoadCommand.ChangeCanExecute();

					try
                    {
                        // If this call throws, DashboardData keeps its old value, the tiles are
                        // not rebuilt, and IsDataLoaded is left unchanged.
                        DashboardData = await App.ApiManager.GetMemberDashboardData();

                        // Must run after DashboardData is assigned, because it reads the new
                        // counts from it.
                        BuildDashboardLinks();

						IsDataLoaded = true;

                    }
                    catch (Exception ex)
                    {
                        // Every failure is logged, but only the exact type
                        // UnauthorizedRequestException triggers logout. The GetType comparison
                        // does not match subclasses of that type.
                        Debug.WriteLine($"error get dashboard data ex: {ex.Message}");
                        if (ex.GetType() == typeof(UnauthorizedRequestException))
                        {
                            // Guards against the service not having been resolved in the
                            // constructor.
                            if (storeService == null)
                            {
                                storeService = DependencyService.Get<ICredentialsService>();
                            }
                            // Credentials are removed before the login page is shown. The
                            // exception message is passed to LoginPage, which is wrapped by
                            // NavigationPageHelper.Create.
                            storeService.DeleteCredentials();
                                       await Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(ex.Message)));
                        }
					}

					// Runs after both success and handled failure, because the catch block does
					// not rethrow.
					LoadCommand.ChangeCanExecute();
				}));
            }
        }
    }
}
