/*
 * Loads every match from the API when the page appears and hands the list to a view model kept in
 * a static field. It then opens the matches page for a ladder, either on the user's selection or,
 * when only one entry exists, on its own. Any failure other than an unauthorized request shows a
 * retry alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaltaFen.Code.Exceptions;
using DaltaFen.Views.AllMatches.AllLadderMatches;
using DaltaFen.Views.AllMatches.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.AllMatches
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllMatchesPage : AllMatchesPageXaml
    {
        /// <summary>
        /// Reassigned to this page's ViewModel on each appearance, so it is null until OnAppearing
        /// first runs.
        /// </summary>
        public static AllMatchesViewModel vm;

        public AllMatchesPage()
        {
            InitializeComponent();

            // Pages pushed from this one show a back button with no text.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Not awaited, so the command's work runs alongside the API call below.
            ViewModel.LoadMatchesCommand.Execute(null);
            vm = ViewModel;

            try
            {
                IList<AllMatchesDto> allMatches = await App.ApiManager.GetAllMatches();

                vm.AllMatchesList = new System.Collections.ObjectModel.ObservableCollection<AllMatchesDto>(allMatches);
                // With exactly one entry there is nothing to choose, so the user goes straight to
                // that ladder; zero or several entries leave the list shown.
                if (vm.AllMatchesList.Count == 1)
                {
                    var firstMatch = vm.AllMatchesList.FirstOrDefault();
                    var lastPage = Navigation.NavigationStack.LastOrDefault();
                    // The last page is removed before the push, so going back from the ladder page
                    // skips it.
                    Navigation.RemovePage(lastPage);
                    var allLadderMatchesPage = new AllLadderMatchesPage
                    {
                        Title = firstMatch.LadderName + " Matches"
                    };

                    var viewModel = new AllLadderMatchesViewModel
                    {
                        Title = allLadderMatchesPage.Title,
                        LadderId = firstMatch.LadderId,
                        Navigation = this.Navigation
                    };

                    allLadderMatchesPage.BindingContext = viewModel;
                    await Navigation.PushAsync(allLadderMatchesPage);
                }
                // Set only when loading succeeds; after an exception the flag keeps its earlier
                // value.
                vm.IsDataLoaded = true;
            }
            catch (Exception ex)
            {
                // A refused login is handled by LoadMatchesCommand, which signs the member out.
                if (!(ex is UnauthorizedRequestException))
                    await DisplayAlert("Error", "Unexpected Error, please try again", "Re-try");
            }
        }

        private async void MatchList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // A deselection leaves SelectedItem null, and the member access below then throws
                // into the empty catch, so no page is pushed.
                AllMatchesDto selectedMatch = (AllMatchesDto)((ListView)sender).SelectedItem;
                AllLadderMatchesPage allLadderMatchesPage = new AllLadderMatchesPage
                {
                    Title = selectedMatch.LadderName + " Matches"
                };

                var viewModel = new AllLadderMatchesViewModel
                {
                    Title = allLadderMatchesPage.Title,
                    LadderId = selectedMatch.LadderId,
                    Navigation = this.Navigation
                };

                allLadderMatchesPage.BindingContext = viewModel;
                await Navigation.PushAsync(allLadderMatchesPage);
            }
            catch (Exception)
            {

            }
        }
    }
}
