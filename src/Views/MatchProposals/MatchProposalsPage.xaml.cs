/*
 * Shows match proposals and handles accepting one. OnAppearing runs the view model's load command
 * and stores the view model in the static vm field, which the accept handler later calls.
 * Individual-ladder rows open a separate accept page. Other rows ask for confirmation, then call
 * AcceptProposal behind a loading popup. IsBusy blocks overlapping accepts and is cleared on each
 * failure path.
 */
using System;
using DaltaFen.Views.Common.PopUps;
using DaltaFen.Views.MatchProposals.AcceptMatchProposals;
using DaltaFen.Views.MatchProposals.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.MatchProposals
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatchProposalsPage : MatchProposalsPageXaml
    {
		public static MatchProposalsPage _page;
        public static MatchProposalsViewModel vm;

        public MatchProposalsPage()
		{
			InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, string.Empty);
		}

		protected override async void OnAppearing()
		{
			// Reloads the proposals every time the page appears, not only when it is first built.
			ViewModel.LoadCommand.Execute(null);

            // Set on appearing so that the later AcceptProposal call goes through this page's view
            // model.
            vm = ViewModel;

			base.OnAppearing();
		}

		private void LadderList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
		}

		private async void AcceptBtn_OnClicked(object sender, System.EventArgs e)
		{
			DisplayLoadingView loadingView = null;

			try
			{
				var btn = sender as Button;
				// The button inherits the row's proposal as its binding context.
				var matchProposalsDto = btn.BindingContext as MatchProposalsDto;

				// While a save is running, further taps do nothing.
				if (ViewModel.IsBusy)
					return;

				if (matchProposalsDto.IsIndividualLadder)
				{
					var acceptProposalpage = new AcceptMatchProposalsPage()
					{
						Title = "Accept Match Proposal"
					};

					// The accept page gets the challenge id and this page's Navigation.
					acceptProposalpage.BindingContext = new AcceptMatchProposalsViewModel
					{
						Title = acceptProposalpage.Title,
						ChallengeId = matchProposalsDto.ChallengeId,
						Navigation = Navigation
					};

					await Navigation.PushAsync(acceptProposalpage);
				}
				else
				{
					var answer = await DisplayAlert(string.Empty, "Are you sure you wish to accept this match vs. " + 
						matchProposalsDto.Challenger + ". By accepting - you agree to play at the proposed Location and Time.", 
						"Yes", "No");

					if (answer)
					{
						// Set before the popup opens, so a second tap during the save returns at
						// the IsBusy check.
						ViewModel.IsBusy = true;

						loadingView = await DisplayLoading("Accepting Proposal", "Please wait while changes are being saved", "Ok");

						var modelUpdateModel = new Models.ApiModels.Base.GenericApiModel();

						modelUpdateModel = await vm.AcceptProposal(matchProposalsDto.ChallengeId, matchProposalsDto.TeamId);

						if (loadingView != null)
							await loadingView.InvokeClose();

						// A null result gets the same generic message as an exception.
						if (modelUpdateModel == null)
						{
							ViewModel.IsBusy = false;
							await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
						}
						else if (!modelUpdateModel.IsSuccessStatusCode)
						{
							ViewModel.IsBusy = false;
							await DisplayAlert("Validation Error", modelUpdateModel.Message, "Re-try");
						}
						else
						{
							await DisplayAlert("Success", "Proposal Accepted", "Ok");
							// IsBusy stays set on success because the page is left for the
							// navigation root.
							await Navigation.PopToRootAsync();
						}
						
						modelUpdateModel = null;
					}
				}
			}
			catch (Exception ex)
			{
				// loadingView is still null if the failure happened before the loading popup opened.
				if (loadingView != null)
					await loadingView.InvokeClose();

				ViewModel.IsBusy = false;
				await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
			}
		}
	}
}
