/*
 * Lets the user withdraw a challenge from the list and open a details page about the challenge's
 * other players. Both withdraw handlers follow the same flow: they read the row's MyChallengesDto
 * from the tapped button, ask for confirmation, call the view model, and report the result. The
 * first handler calls WithdrawChallenge and the second calls WithdrawChallengeFromOpp.
 * ViewModel.IsBusy is shared by both handlers; it blocks a second withdrawal while one is in
 * progress and is cleared on every exit path after confirmation. A successful withdrawal reloads
 * the list through LoadMyChallengesCommand.
 */
using System;
using Xamarin.Forms.Xaml;
using DaltaFen.Code.Extensions;
using Rg.Plugins.Popup.Services;
using DaltaFen.Models;
using DaltaFen.Models.ApiModels.MyChallenges;
using DaltaFen.ViewModels;
using DaltaFen.Views.Common.PopUps;
using DaltaFen.Views.MyChallenges.ChallengePlayersInformation;
using Xamarin.Forms;
using NodaTime;
using NodaTime.Text;
using DaltaFen.Models.ApiModels.Base;

namespace DaltaFen.Views.MyChallenges
{
    public partial class MyChallengesPage : MyChallengesPageXaml

    {
        async void OnDeleteRequestClickedWithdrawReceived(object sender, EventArgs e)
        {
            var button = (Button)sender;

            var dat = (MyChallengesDto)button.BindingContext;

            // The busy check comes before the confirmation prompt, so tapping again while a
            // withdrawal is in flight does nothing.
            if(ViewModel.IsBusy)
                return;

            var withdraw = await DisplayAlert(string.Empty, "Are you sure you wish to withdraw this challenge?", "Yes", "No");

            if (!withdraw)
                return;
            // IsBusy is set only after the user answers Yes, so answering No leaves it unchanged.
            ViewModel.IsBusy = true;
            // Declared outside the try so the catch block can close the overlay if it was opened
            // before the failure.
            DisplayLoadingView loadingView = null;

            try
            {
                loadingView = await DisplayLoading("Withdraw Challenge", $"Please wait while changes are being saved", "Ok");
                var response = new GenericApiModel();

                response = await vm.WithdrawChallenge(dat.ChallengeId);

                // The overlay is closed before any result alert is shown.
                if (loadingView != null)
                    await loadingView.InvokeClose();

                // A null response and a failed status both clear IsBusy, show an alert and return
                // without reloading the list.
                if (response == null)
                {
                    ViewModel.IsBusy = false;
                    await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
                    return;
                }

                if (!response.IsSuccessStatusCode)
                {
                    ViewModel.IsBusy = false;
                    await DisplayAlert("Validation Error", response.Message, "Re-try");
                    return;
                }

                // The success alert is awaited first, then IsBusy is cleared, and only then does
                // the reload command run.
                await DisplayAlert("Success", "Challenge Withdrawn!", "Ok");
                ViewModel.IsBusy = false;
                ViewModel.LoadMyChallengesCommand.Execute(null);
            }
            catch (Exception ex)
            {
                if (loadingView != null)
                    await loadingView.InvokeClose();

                // Any exception in the try block ends here; the user sees the same generic message
                // as for a null response.
                ViewModel.IsBusy = false;
                await DisplayAlert(
                    "Validation Error",
                    "Unexpected Error, please try again",
                    "Re-try");
            }
        }

        /// <summary>
        /// Same flow as OnDeleteRequestClickedWithdrawReceived; only the view model call differs
        /// (WithdrawChallengeFromOpp).
        /// </summary>
        async void OnDeleteRequestClickedWithdrawReceivedOpp(object sender, EventArgs e)
        {
            var button = (Button)sender;

            var dat = (MyChallengesDto)button.BindingContext;

            if (ViewModel.IsBusy)
                return;

            var withdraw = await DisplayAlert(string.Empty, "Are you sure you wish to withdraw this challenge?", "Yes", "No");

            if (!withdraw)
                return;
            ViewModel.IsBusy = true;
            DisplayLoadingView loadingView = null;

            try
            {
                loadingView = await DisplayLoading("Withdraw Challenge", $"Please wait while changes are being saved", "Ok");
                var response = new GenericApiModel();

                response = await vm.WithdrawChallengeFromOpp(dat.ChallengeId);

                if (loadingView != null)
                    await loadingView.InvokeClose();

                if (response == null)
                {
                    ViewModel.IsBusy = false;
                    await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
                    return;
                }

                if (!response.IsSuccessStatusCode)
                {
                    ViewModel.IsBusy = false;
                    await DisplayAlert("Validation Error", response.Message, "Re-try");
                    return;
                }

                await DisplayAlert("Success", "Challenge Withdrawn!", "Ok");
                ViewModel.IsBusy = false;
                ViewModel.LoadMyChallengesCommand.Execute(null);
            }
            catch (Exception ex)
            {
                if (loadingView != null)
                    await loadingView.InvokeClose();

                ViewModel.IsBusy = false;
                await DisplayAlert(
                    "Validation Error",
                    "Unexpected Error, please try again",
                    "Re-try");
            }
        }

        async void OnItemTapped(object sender, EventArgs e)
        {
            // The sender is cast to Label, so this handler only works when it is attached to a
            // Label bound to a MyChallengesDto.
            var dat = (MyChallengesDto)((Label)sender).BindingContext;

            if (dat == null)
            {
                return;
            }

            // If all six partner and opponent contact fields are empty according to IsEmptyString,
            // no page is opened.
            if (MobileExtensions.IsEmptyString(dat.PartnerEmail) && MobileExtensions.IsEmptyString(dat.PartnerPhone) && MobileExtensions.IsEmptyString(dat.TeamOpponentEmailDisplay)
                && MobileExtensions.IsEmptyString(dat.TeamOpponentPhoneDisplay) && MobileExtensions.IsEmptyString(dat.Team2OpponentPhoneDisplay) && MobileExtensions.IsEmptyString(dat.Team2OpponentEmailDisplay))
                return;

            // Sets IsDoubleLadder on the dto itself before passing it on; for example,
            // LadderTypeId 4 gives true and 3 gives false.
            if(dat.LadderTypeId == 2 || dat.LadderTypeId == 4 || dat.LadderTypeId == 5 || dat.LadderTypeId == 7 || dat.LadderTypeId == 9)

                dat.IsDoubleLadder = true;

            else dat.IsDoubleLadder = false;

            // The same dto instance from the list row becomes SelectedChallenge, so the flag set
            // above is visible to the details view model.
            var page = new ChallengePlayersInformationPage
            {
                Title = "Details",
                BindingContext = new ChallengePlayersInformationViewModel
                {
                    SelectedChallenge = dat
                }
            };

            // The page is pushed onto the navigation stack held by ViewModel.
            await ViewModel.Navigation.PushAsync(page);
        }
    }
}
