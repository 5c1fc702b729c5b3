#region

using System;
using System.Diagnostics;
using Rg.Plugins.Popup.Extensions;
using DaltaFen.Code.Converters;
using DaltaFen.Models.ApiModels.MyChallenges;
using DaltaFen.Views.Challenges;
using DaltaFen.Views.Common.PopUps;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace DaltaFen.Views.MyChallenges
{
    public partial class MyChallengesPage : MyChallengesPageXaml
    {
        /// <summary>
        /// Set on each OnAppearing so RefreshPage can reload the list from other pages. It stays
        /// null until this page has appeared once, so RefreshPage called before then throws.
        /// </summary>
        public static MyChallengesViewModel vm;

        private ActivityIndicator MainActivityIndicator;
        private ListView MyChallengesList;

        public MyChallengesPage()
        {
            InitializeComponent();
            // Pages pushed from here show only a back arrow, without this page's title.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        /// <summary>
        /// Both StackLayouts bind to IsDataLoaded, one through the inverse converter, so exactly
        /// one of the spinner or the content is visible. Inside the content, the list and the empty
        /// label split on IsEmptyList the same way.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "InverseBooleanConverter", new InverseBooleanConverter() },
                { "IsNotNullStringConverter", new IsNotNullStringConverter() }
            };
            var inverseBooleanConverter = (IValueConverter)Resources["InverseBooleanConverter"];

            SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
            SetBinding(Page.TitleProperty, "Title");

            MainActivityIndicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = true,
                IsVisible = true,
                IsEnabled = true
            };
            MainActivityIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "BrandColor");

            var loadingLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            loadingLayout.SetBinding(VisualElement.IsVisibleProperty, "IsDataLoaded", converter: inverseBooleanConverter);
            loadingLayout.Children.Add(MainActivityIndicator);

            MyChallengesList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            MyChallengesList.SetBinding(ListView.ItemsSourceProperty, "ChallengesList");
            MyChallengesList.ItemTapped += MyChallengesList_OnItemTapped;
            MyChallengesList.SetBinding(VisualElement.IsVisibleProperty, "IsEmptyList", converter: inverseBooleanConverter);

            var emptyListLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)Application.Current.Resources["EmptyListMessage"],
                Text = "NO PENDING CHALLENGES"
            };
            emptyListLabel.SetBinding(VisualElement.IsVisibleProperty, "IsEmptyList");

            var contentLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            contentLayout.SetBinding(VisualElement.IsVisibleProperty, "IsDataLoaded");
            contentLayout.Children.Add(MyChallengesList);
            contentLayout.Children.Add(emptyListLabel);

            var rootLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            rootLayout.Children.Add(loadingLayout);
            rootLayout.Children.Add(contentLayout);

            Content = rootLayout;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.LoadMyChallengesCommand.Execute(null);
            vm = ViewModel;
        }

        private async void AcceptBtn_OnClicked(object sender, EventArgs e)
        {
            Debug.WriteLine("AcceptChallenge");

            var btn = (Button)sender;

            var loading = new DisplayLoadingView();

            try
            {
                var data = (MyChallengeListItemDto)btn.BindingContext;
                var dto = new AcceptDenyChallengeDto
                {
                    ChallengeId = data.Id
                };
                await Navigation.PushPopupAsync(loading);
                var response = await App.Api.AcceptOrDenyChallenge(dto);
                if (response.Success)
                {
                    await Navigation.PopPopupAsync();
                    await DisplayAlert("Challenge Accepted", "Good luck!", XamarinGlobals.Strings.Ok);
                    ViewModel.LoadMyChallengesCommand.Execute(null);
                } 
            }
            catch(Exception ex)
            {
                Debug.WriteLine($"Failed to accept challenge. See exception: " + ex);
            }

            btn.IsEnabled = true;
        }

        private async void DenyBtn_OnClicked(object sender, EventArgs e)
        {
            Debug.WriteLine("DenyChallengeChallenge");

            var btn = (Button)sender;

            var loading = new DisplayLoadingView();

            try
            {
                var data = (MyChallengeListItemDto)btn.BindingContext;
                var dto = new AcceptDenyChallengeDto
                {
                    ChallengeId = data.Id
                };
                await Navigation.PushPopupAsync(loading);
                var response = await App.Api.AcceptOrDenyChallenge(dto);
                if (response.Success)
                {
                    await Navigation.PopPopupAsync();
                    await DisplayAlert("Challenge Denied", "Better luck next time...", XamarinGlobals.Strings.Ok);
                    ViewModel.LoadMyChallengesCommand.Execute(null);
                }
            }
            catch
            {
                Debug.WriteLine("Failed to deny challenge");
            }

            btn.IsEnabled = true;
        }

        private async void ReportScoreBtn_OnClicked(object sender, EventArgs e)
        {
            var btn = (Button)sender;
            var data = (MyChallengeListItemDto)btn.BindingContext;

            var reportScorePage = new ReportScorePage(data);
            // The second argument turns off the push animation.
            await Navigation.PushAsync(reportScorePage, false);

            btn.IsEnabled = true;
        }


        private async void WithdrawChallengeBtn_OnClicked(object sender, EventArgs e)
        {
            Debug.WriteLine("WithdrawChallenge");

            var btn = (Button)sender;

            var loading = new DisplayLoadingView();

            try
            {
                var data = (MyChallengeListItemDto)btn.BindingContext;
                var dto = new WithdrawChallengeDto
                {
                    Id = data.Id
                };
                await Navigation.PushPopupAsync(loading);
                var response = await App.Api.WithdrawChallenge(dto);
                if (response.Success)
                {
                    await Navigation.PopPopupAsync();
                    await DisplayAlert("Challenge Withdrawn", "Challenge has been cancelled", XamarinGlobals.Strings.Ok);
                    ViewModel.LoadMyChallengesCommand.Execute(null);
                }
            }
            catch
            {
                Debug.WriteLine("Failed to withdraw challenge");
            }

            btn.IsEnabled = true;
        }

        private async void WithdrawFromOpponentChallengeBtn_OnClicked(object sender, EventArgs e)
        {
            Debug.WriteLine("WithdrawFromOpponentChallenge");

            var btn = (Button)sender;

            var loading = new DisplayLoadingView();

            try
            {
                var data = (MyChallengeListItemDto)btn.BindingContext;
                var dto = new WithdrawChallengeDto
                {
                    Id = data.Id
                };
                await Navigation.PushPopupAsync(loading);
                var response = await App.Api.WithdrawChallenge(dto);
                if (response.Success)
                {
                    await Navigation.PopPopupAsync();
                    await DisplayAlert("Challenge Withdrawn", "Challenge has been cancelled", XamarinGlobals.Strings.Ok);
                    ViewModel.LoadMyChallengesCommand.Execute(null);
                }
            }
            catch
            {
                Debug.WriteLine("Failed to withdraw challenge");
            }

            btn.IsEnabled = true;
        }

        private void MyChallengesList_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var list = (ListView)sender;
            // Clearing the selection keeps a tapped row from staying highlighted and lets the same
            // row raise ItemTapped again.
            list.SelectedItem = null;
        }

        /// <summary>
        /// Reloads through the most recently appeared instance's view model, not a particular page.
        /// </summary>
        public static void RefreshPage()
        {
            vm.LoadMyChallengesCommand.Execute(null);
        }

        private async void NameLabel_OnTapped(object sender, EventArgs e)
        {
            var lbl = (Label)sender;

            try
            {
                // An exact type match, so a subclass of the DTO opens no profile.
                if (lbl.BindingContext.GetType() == typeof(MyChallengeListItemDto))
                    await App.GetUserProfilePage(
                        ((MyChallengeListItemDto)lbl.BindingContext).AdvantagedBy == "Challenger"
                            ? ((MyChallengeListItemDto)lbl.BindingContext).Challenger.Id
                            : (!string.IsNullOrEmpty(((MyChallengeListItemDto)lbl.BindingContext).Challengee.Id)
                                ? ((MyChallengeListItemDto)lbl.BindingContext).Challengee.Id
                                : null));
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
        }
    }
}
