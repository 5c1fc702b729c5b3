/*
 * Code-behind for a page where a player claims one open seat in a proposed doubles match: partner,
 * opponent, or opponent's partner. OnAppearing stores the page's view model in the static vm and
 * runs its LoadCommand. Each of the three tap handlers reads a visibility flag from vm.Data, asks
 * for confirmation, shows a loading popup and calls AcceptMatchProposal with the challenge id and
 * a DoubleTeamSpots value. It then closes the popup and shows an error or a success alert. The
 * handlers share one flow and differ only in the flag they check and the seat they send.
 */
using System;
using DaltaFen.Views.Common.PopUps;
using DaltaFen.Views.MatchProposals.ViewModels;
using Xamarin.Forms;

namespace DaltaFen.Views.MatchProposals.AcceptMatchProposals
{
    public partial class AcceptMatchProposalsPage : AcceptMatchProposalsPageXaml
    {
        /// <summary>
        /// Static, so it is shared by every instance of the page and reassigned on each
        /// OnAppearing. The tap handlers dereference vm.Data, so OnAppearing must have run before
        /// any tap.
        /// </summary>
        public static AcceptMatchProposalsViewModel vm;
        public static AcceptMatchProposalsPage _page;
        public AcceptMatchProposalsPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs on every appearance, not just the first, so returning to the page reloads its data
        /// through LoadCommand.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                // vm is assigned before the load starts, so the handlers read the same view model
                // that LoadCommand fills.
                vm = ViewModel;
                ViewModel.LoadCommand.Execute(null);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Claims the partner seat. The whole flow runs only when vm.Data.IsPartnerButtonVisible is
        /// true; otherwise the tap does nothing and no alert appears.
        /// </summary>
        private async void PartnerNameTapped(object sender, EventArgs e)
        {
            DisplayLoadingView displayLoadingView = null;
            try
            {
                if (vm.Data.IsPartnerButtonVisible)
                {
                    // Awaiting the Yes/No alert returns true for "Yes". Answering "No" leaves
                    // IsBusy untouched and sends no request.
                    var ansFirst = await DisplayAlert(string.Empty, "You are sure you wish to accept this spot in this doubles match and can play at the proposed time?", "Yes", "No");
                    if (ansFirst)
                    {
                        // IsBusy is set before the popup and the call, so the page shows busy for
                        // the whole save.
                        ViewModel.IsBusy = true;
                        displayLoadingView = await DisplayLoading("Accepting Match Proposal", "Please wait while changes are being saved", "Ok");
                        DaltaFen.Models.ApiModels.Base.GenericApiModel genericApiModel = new DaltaFen.Models.ApiModels.Base.GenericApiModel();
                        // The seat is sent as the integer value of DoubleTeamSpots.Partner, and
                        // the challenge id comes from the loaded data, so vm.Data must be
                        // populated.
                        genericApiModel = await vm.AcceptMatchProposal(vm.Data.ChallengeId, (int)DoubleTeamSpots.Partner);
                        // The popup is closed before any result alert, so that alert is not shown
                        // behind the loading view.
                        if (displayLoadingView != null)
                        {
                            await displayLoadingView.InvokeClose();
                        }
                        // The reply is handled in order: a null reply gets a generic retry
                        // message, a reply without IsSuccessStatusCode shows the reply's own
                        // Message, and anything else counts as success.
                        if (genericApiModel == null)
                        {
                            this.ViewModel.IsBusy = false;
                            await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
                        }
                        else if (!genericApiModel.IsSuccessStatusCode)
                        {
                            this.ViewModel.IsBusy = false;
                            await DisplayAlert("Validation Error", genericApiModel.Message, "Re-try");
                        }
                        else
                        {
                            // The success alert is awaited first, so the player dismisses it
                            // before PopToRootAsync removes every page above the root.
                            await DisplayAlert("Success", "Your spot is reserved.  Good Luck", "Ok");
                            await Navigation.PopToRootAsync();
                        }
                        // Clears IsBusy on the success path as well, so all three outcomes end
                        // with the page no longer busy.
                        this.ViewModel.IsBusy = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The loading popup is closed and the player told, so the page does not look stuck.
                if (displayLoadingView != null)
                    await displayLoadingView.InvokeClose();
                this.ViewModel.IsBusy = false;
                await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
            }
        }
        /// <summary>
        /// Claims the opponent seat, gated by vm.Data.IsOppButtonVisible, with the same confirm,
        /// save, close-popup and result sequence as PartnerNameTapped.
        /// </summary>
        private async void OppNameTapped(object sender, EventArgs e)
        {
            DisplayLoadingView displayLoadingView = null;
            try
            {
                if (vm.Data.IsOppButtonVisible)
                {
                    var ansFirst = await DisplayAlert(string.Empty, "You are sure you wish to accept this spot in this doubles match and can play at the proposed time?", "Yes", "No");
                    if (ansFirst)
                    {
                        ViewModel.IsBusy = true;
                        displayLoadingView = await DisplayLoading("Accepting Match Proposal", "Please wait while changes are being saved", "Ok");
                        DaltaFen.Models.ApiModels.Base.GenericApiModel genericApiModel = new DaltaFen.Models.ApiModels.Base.GenericApiModel();
                        // Only the seat value differs from the partner handler:
                        // DoubleTeamSpots.Opp.
                        genericApiModel = await vm.AcceptMatchProposal(vm.Data.ChallengeId, (int)DoubleTeamSpots.Opp);
                        if (displayLoadingView != null)
                        {
                            await displayLoadingView.InvokeClose();
                        }
                        if (genericApiModel == null)
                        {
                            this.ViewModel.IsBusy = false;
                            await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
                        }
                        else if (!genericApiModel.IsSuccessStatusCode)
                        {
                            this.ViewModel.IsBusy = false;
                            await DisplayAlert("Validation Error", genericApiModel.Message, "Re-try");
                        }
                        else
                        {
                            // A successful claim returns the navigation stack to its root, leaving
                            // this page.
                            await DisplayAlert("Success", "Your spot is reserved.  Good Luck", "Ok");
                            await Navigation.PopToRootAsync();
                        }
                        this.ViewModel.IsBusy = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The loading popup is closed and the player told, so the page does not look stuck.
                if (displayLoadingView != null)
                    await displayLoadingView.InvokeClose();
                this.ViewModel.IsBusy = false;
                await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
            }

        }
        /// <summary>
        /// Claims the opponent's partner seat, gated by vm.Data.IsOppPartnerVisible, with the same
        /// flow as the other two handlers.
        /// </summary>
        private async void OppPartnerNameTapped(object sender, EventArgs e)
        {
            DisplayLoadingView displayLoadingView = null;
            try
            {
                if (vm.Data.IsOppPartnerVisible)
                {
                    var ansFirst = await DisplayAlert(string.Empty, "You are sure you wish to accept this spot in this doubles match and can play at the proposed time?", "Yes", "No");
                    if (ansFirst)
                    {
                        ViewModel.IsBusy = true;
                        displayLoadingView = await DisplayLoading("Accepting Match Proposal", "Please wait while changes are being saved", "Ok");
                        DaltaFen.Models.ApiModels.Base.GenericApiModel genericApiModel = new DaltaFen.Models.ApiModels.Base.GenericApiModel();
                        // Sends DoubleTeamSpots.OppPartner as the seat for the current challenge
                        // id.
                        genericApiModel = await vm.AcceptMatchProposal(vm.Data.ChallengeId, (int)DoubleTeamSpots.OppPartner);
                        if (displayLoadingView != null)
                        {
                            await displayLoadingView.InvokeClose();
                        }
                        if (genericApiModel == null)
                        {
                            this.ViewModel.IsBusy = false;
                            await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
                        }
                        else if (!genericApiModel.IsSuccessStatusCode)
                        {
                            this.ViewModel.IsBusy = false;
                            await DisplayAlert("Validation Error", genericApiModel.Message, "Re-try");
                        }
                        else
                        {
                            await DisplayAlert("Success", "Your spot is reserved.  Good Luck", "Ok");
                            await Navigation.PopToRootAsync();
                        }
                        this.ViewModel.IsBusy = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The loading popup is closed and the player told, so the page does not look stuck.
                if (displayLoadingView != null)
                    await displayLoadingView.InvokeClose();
                // Clears IsBusy before the error alert is awaited, so the page is not left busy
                // while the player reads it.
                this.ViewModel.IsBusy = false;
                await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
            }

        }
    }
}
