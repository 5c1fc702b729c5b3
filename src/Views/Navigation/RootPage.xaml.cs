/*
 * Acts as the app's master-detail shell. The constructor installs a placeholder menu and an empty
 * detail page, and OnAppearing then decides what to show. Without stored credentials it pushes a
 * modal login page; otherwise it builds the real menu and the dashboard on the main thread. Menu
 * navigation goes through a callback that swaps the detail page and hides the menu. While the page
 * is visible, a coordinator event can open the menu.
 */
using System;
using System.Threading.Tasks;
using DaltaFen.Code.Services;
using DaltaFen.Helpers;
using DaltaFen.Models;
using DaltaFen.Views.Base;
using DaltaFen.Views.Logins;
using DaltaFen.Views.Navigation.ViewModels;
using Xamarin.Forms;


using System.Collections.Generic;

namespace DaltaFen.Views.Navigation
{
    public partial class RootPage : MasterDetailPage
    {
        private bool _isLoggedIn = false;


        /// <summary>
        /// Resolved once in the constructor; OnAppearing calls it without a null check.
        /// </summary>
        ICredentialsService storeService;

        public RootPage()

        {
            InitializeComponent();

            storeService = DependencyService.Get<ICredentialsService>();


            // MasterDetailPage needs both Master and Detail set before it is shown, so
            // placeholders fill them until InitializeMasterDetail replaces them.
            Master = new ContentPage() { Title = "DaltaFen", Icon = "logo.png" };

            Detail = NavigationPageHelper.Create(new ContentPage());
        }


        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Paired with the removal in OnDisappearing so repeated appear/disappear cycles
                // keep exactly one handler attached.
                ApplicaitonCoordinator.SampleSelected += SampleCoordinator_SampleSelected;

                if (storeService.DoCredentialsExist() == false)
                {
                    // The real menu is built only on an appearance where credentials already
                    // exist; this branch leaves the placeholders in place.
                    await Navigation.PushModalAsync(NavigationPageHelper.Create(new LoginPage(null)));
                }
                else
                {
                    // The continuation queues InitializeMasterDetail on the main thread; the await
                    // does not wait for that method to finish.
                    await Task.Delay(0).ContinueWith(
                                            t => NavigationService.BeginInvokeOnMainThreadAsync(InitializeMasterDetail));
                }



            }
            catch (Exception e) { }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ApplicaitonCoordinator.SampleSelected -= SampleCoordinator_SampleSelected;
        }

        void InitializeMasterDetail()
        {
            try
            {
                var leftMenuItems = new List<NavigationMenuLinkItem>()
                {
                    new NavigationMenuLinkItem("Dashboard", typeof(MemberDashboardPage),

                                                    SampleData.DashboardImagesList[3],
                                                    MemberNavPageTypeEnum.Dashboard,
                                                    GrialShapesFont.ArrowRight, false, false, false, null),
                };

                // The NavigationService receives LaunchSampleInDetail, so menu selections replace
                // Detail rather than push onto a stack.
                Master = new MainMenuPage(new NavigationService(Navigation, LaunchSampleInDetail))
                {
                    BindingContext = new MainMenuPageViewModel()
                    {
                        LeftSidePages = leftMenuItems
                    },
                    IconImageSource = new FileImageSource
                    {
                        File = "logo.png"
                    }
                };

                Detail = NavigationPageHelper.Create(

                                                new MemberDashboardPage()
                                                {
                                                    Title = "Dashboard",
                                                    BindingContext = new MemberDashboardPageViewModel()
                                                    {
                                                        Title = "Dashboard",
                                                        Navigation = Navigation,


                                                    },

                                                });

            }
            catch (Exception)
            {
            }
        }

        private void LaunchSampleInDetail(Page page, bool animated)
        {
            // A new wrapper each time discards the previous detail page's navigation stack.
            Detail = NavigationPageHelper.Create(page);
            IsPresented = false;
        }

        private void SampleCoordinator_SampleSelected(object sender, SampleEventArgs e)
        {
            // Only items whose PageType is RootPage open the menu; every other selection is
            // ignored here.
            if (e.NavigationMenuLinkItem.PageType == typeof(RootPage))
            {
                IsPresented = true;
            }
        }
    }
}
