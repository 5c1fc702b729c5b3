/*
 * Handles the payment page's join button. It validates the partner, the payment choice and, for a
 * new card, the holder, card and email fields, then turns the card into a token through the helper
 * service from DependencyService. The checked values go into a JoinLadderWithFeeFilter that the
 * view model posts; a null result or a failed status shows an alert and leaves the user on this
 * page. On success it opens the ladder's details page and removes the join and payment pages.
 * ViewModel.IsBusy is the shared guard against a second press and is cleared on each exit path
 * that set it.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaltaFen.Code.Services;
using DaltaFen.Models.ApiModels;
using DaltaFen.Models.ApiModels.Base;



using DaltaFen.Code.Constants;
using DaltaFen.Views.MyCurrentLadder.LadderDetails;
using DaltaFen.Views.Common.PopUps;
using DaltaFen.Views.JoinLadder.ViewModels;
using DaltaFen.Code.Extensions;

namespace DaltaFen.Views.JoinLadder.LadderJoinPayment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LadderJoinPaymentPage
    {
        /// <summary>
        /// Each validation failure shows an alert, resets IsBusy and returns, so checks run in
        /// order and only the first failing one is reported.
        /// </summary>
        async void Handle_ClickedAsync(object sender, System.EventArgs e)
        {
            // Declared outside the try so the catch can close the popup; it stays null when the
            // failure happens during validation.
            DisplayLoadingView loadingPopUp = null;
            try
            {
                // A press arriving while an earlier one is still awaiting returns here without
                // touching IsBusy, since the earlier run clears it.
                if (ViewModel.IsBusy)
                    return;

                ViewModel.IsBusy = true;

                var ladder = ViewModel.Data;

                // A partner is required only for multi-team leagues; other ladders may post a null
                // PartnerId.
                if (ladder.IsMultiTeamLeague && ladder.PartnerId == null)
                {
                    await DisplayAlert("Validation Error", "Partner is required", "Retry");
                    ViewModel.IsBusy = false;
                    return;
                }

                if (ladder.PaymentProfileId == null)
                {
                    await DisplayAlert("Validation Error", "Payment type is required", "Retry");
                    ViewModel.IsBusy = false;
                    return;
                }





                string cardToken = null;
                // A PaymentProfileId of -1 means a new card is being entered; any other id skips
                // all card checks and leaves cardToken null.
                if (ladder.PaymentProfileId == -1)
                {
                    if (ladder.PlayerPaymentProfile.FirstName.IsEmptyString())
                    {
                        await DisplayAlert("Validation Error", "First Name is required", "Retry");
                        ViewModel.IsBusy = false;
                        return;
                    }
                    else if (ladder.PlayerPaymentProfile.LastName.IsEmptyString())
                    {
                        await DisplayAlert("Validation Error", "Last Name is required", "Retry");
                        ViewModel.IsBusy = false;
                        return;
                    }

                    // Spaces are stripped and written back, so "1234 5678 9012" counts as 12
                    // characters and the token is made from digits only. A field never typed in
                    // stays null and fails the empty check below.
                    ViewModel.CreditCard.CardNumber = ViewModel.CreditCard.CardNumber?.Replace(" ", "");
                    if (ViewModel.CreditCard.CardNumber.IsEmptyString())
                    {
                        await DisplayAlert("Validation Error", "Card Number is required", "Retry");
                        ViewModel.IsBusy = false;
                        return;
                    }
                    else if (ViewModel.CreditCard.CardNumber.Length < 12)
                    {
                        await DisplayAlert("Validation Error", "Card Number is incorrect", "Retry");
                        ViewModel.IsBusy = false;
                        return;
                    }


                    if (ViewModel.CreditCard.ExpirationDate.IsEmptyString())
                    {
                        await DisplayAlert("Validation Error", "Expiry Date is required", "Retry");
                        ViewModel.IsBusy = false;
                        return;
                    }


                    if (ViewModel.CreditCard.Cvv.IsEmptyString())
                    {
                        await DisplayAlert("Validation Error", "CVV is required", "Retry");
                        ViewModel.IsBusy = false;
                        return;
                    }

                    // The expiry text needs exactly one slash: "MM/YY" splits into two parts,
                    // while no slash gives one part and two slashes give three, both rejected.
                    var expDate = ViewModel.CreditCard.ExpirationDate.Split('/');
                    if (expDate.Count() != 2)
                    {
                        await DisplayAlert("Validation Error", "Incorrect Expiration Date", "Retry");
                        ViewModel.IsBusy = false;
                        return;
                    }

                    ViewModel.CreditCard.Month = expDate[0];
                    ViewModel.CreditCard.Year = "20" + expDate[1];
                    ViewModel.CreditCard.HolderName = "" + ladder.PlayerPaymentProfile.FirstName + " " + ladder.PlayerPaymentProfile.LastName;

                    if (!vm.CreditCard.VerifyCreditCardInfo())
                    {
                        await DisplayAlert("Validation Error", "CVV is required", "Retry");
                        ViewModel.IsBusy = false;
                        return;
                    }


                    // The club key is copied onto the card model because CardToToken receives only
                    // that model.
                    ViewModel.CreditCard.ClubPublishableKey = ViewModel.Data.ClubPublishableKey;
                    var helperService = DependencyService.Get<IHelperService>();
                    cardToken = helperService.CardToToken(ViewModel.CreditCard);
                    if (cardToken == null)
                    {
                        await DisplayAlert("Validation Error", "Something wrong, please try again", "Retry");
                        ViewModel.IsBusy = false;
                        return;
                    }

                    if (ladder.PlayerPaymentProfile.Email.IsEmptyString())
                    {
                        await DisplayAlert("Validation Error", "Email is required", "Retry");
                        ViewModel.IsBusy = false;
                        return;
                    }

                }



                // The loading popup opens only after all local checks pass, so the early returns
                // never have to close it.
                loadingPopUp = await DisplayLoading("Joining Ladder", "Please wait while changes are being saved", "Ok");


                var postModel = new JoinLadderWithFeeFilter
                {
                    LadderId = ladder.Id,
                    PartnerId = ladder.PartnerId,
                    PaymentProfileId = ladder.PaymentProfileId < 1 ? null : ladder.PaymentProfileId,
                    FirstName = ladder.PlayerPaymentProfile.FirstName,
                    LastName = ladder.PlayerPaymentProfile.LastName,
                    Email = ladder.PlayerPaymentProfile.Email,
                    CardToken = cardToken,
                    SaveForFuture = ViewModel.Data.SaveForFuture

                };


                var data = await ViewModel.JoinLadderWithFee(postModel);


                // Closed before any result alert so the alert is not hidden behind it.
                if (loadingPopUp != null)
                    await loadingPopUp.InvokeClose();


                if(data == null)
                {
                    ViewModel.IsBusy = false;
                    await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
                    return;
                }

                // The call returned but reported failure, so the server's own message is shown.
                if (data.IsSuccessStatusCode == false)
                {
                    ViewModel.IsBusy = false;
                    await DisplayAlert("Validation Error", data.Message, "Re-try");
                    return;
                }

                var target = new LadderDetailsPage
                {
                    Title = "" + ladder.Name + " Details",
                    BindingContext = new LadderDetailsViewModel
                    {
                        LadderId = ladder.Id,
                        Navigation = Navigation
                    }
                };

                // The details page is pushed first, then the join and payment pages beneath it are
                // removed, so going back from details skips the finished join flow.
                await Navigation.PushAsync(target);



                // Only the first page of each exact type is removed; the GetType comparison does
                // not match subclasses.
                var joinLadderPage = Navigation.NavigationStack.FirstOrDefault(v => v.GetType() == typeof(JoinLadderPage));
                if (joinLadderPage != null)
                {
                    Navigation.RemovePage(joinLadderPage);
                }

                var paymentPage = Navigation.NavigationStack.FirstOrDefault(v => v.GetType() == typeof(LadderJoinPaymentPage));
                if (paymentPage != null)
                {
                    Navigation.RemovePage(paymentPage);
                }



            }
            catch (Exception ex)
            {
                if (loadingPopUp != null)
                    await loadingPopUp.InvokeClose();

                // Any exception, from tokenizing, posting or navigation, is shown as its message.
                await DisplayAlert("Validation Error", ex.Message, "Retry");

               

                ViewModel.IsBusy = false;

            }



            // Reached after success and after the catch; clears IsBusy so the button works again
            // while the page is still shown.
            ViewModel.IsBusy = false;
        }
    }
}
