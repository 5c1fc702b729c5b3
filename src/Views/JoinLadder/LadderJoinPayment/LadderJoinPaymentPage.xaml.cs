using System;
using System.Linq;
using System.Runtime.CompilerServices;
using DaltaFen.Code;
using DaltaFen.Code.Constants;
using DaltaFen.Utils;
using DaltaFen.Views.JoinLadder.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.JoinLadder.LadderJoinPayment
{
    [XamlFilePath("Views\\JoinLadder\\LadderJoinPayment\\LadderJoinPaymentPage.xaml")]
    public partial class LadderJoinPaymentPage : LadderJoinPaymentPageXaml
    {
        /// <summary>
        /// This must be assigned before ToggleCardContent or PaymentProfile_OnClick runs, since
        /// both read it directly.
        /// </summary>
        public static JoinLadderPaymentViewModel vm;

        public LadderJoinPaymentPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        protected override async void OnAppearing()
        {
            BindingContext = ViewModel;
            PopulatePaymentProfileDropdownData(JoinLadderViewModel.Data);
        }

        private async void NavigateToPartnerSelectListItem()
        {
            var page = new SelectListItemPage(JoinLadderViewModel.Data.PartnerSelectListItems,
                PartnerSelectListItem_OnClick);
            await SharedMethods.PushAsync(page);
        }

        private void PopulatePaymentProfileDropdownData(VmLadderInfo ladder)
        {
            // The match is on the id's string form, so the item's Value must hold the id exactly
            // as ToString writes it.
            if (ladder.PaymentProfileId != null)
            {
                var item = ladder.PlayerPaymentProfileSelectListItems.FirstOrDefault(v => v.Value == ladder.PaymentProfileId.ToString());

                if (item != null)
                {
                    ladder.PaymentProfileDisplay = item.Text;
                }

            }
        }

        public static void ToggleCardContent()
        {
            // A null id compares as false here, so no saved profile (null, zero or negative) shows
            // the card entry fields.
            if (vm.Data.PaymentProfileId > 0)
            {
                vm.Data.IsCardContentVisible = false;
            }
            else
            {
                vm.Data.IsCardContentVisible = true;
            }
        }

        private async void PaymentProfile_OnClick(object sender, EventArgs e)
        {
            // The list page is closed whether or not an item was picked. A null selection leaves
            // the current profile unchanged.
            var page = new SelectListItemPage(vm.Data.PlayerPaymentProfileSelectListItems, ((sender2, e2) =>
            {
                if (((SelectListItemPage)sender2).SelectedItem != null)
                {
                    // If Value does not parse, id stays 0, which ToggleCardContent treats as "no
                    // saved card".
                    Int32.TryParse(((SelectListItemPage)sender2).SelectedItem.Value, out int id);
                    vm.Data.PaymentProfileId = id;
                    vm.Data.PaymentProfileDisplay = ((SelectListItemPage)sender2).SelectedItem.Text ;
                }
                ((SelectListItemPage)sender2).CloseWindow();
            }));
            await SharedMethods.PushAsync(page);
        }

        private void Partner_OnClick(object sender, EventArgs e)
        {
            NavigateToPartnerSelectListItem();
        }

        private void FirstName_OnClick(object sender, EventArgs e)
        {
            FirstNameEntry.Focus();
        }
    
        private void LastName_OnClick(object sender, EventArgs e)
        {
            LastNameEntry.Focus();
        }

        private void Email_OnClick(object sender, EventArgs e)
        {
            EmailEntry.Focus();
        }

        private void SaveForFuture_OnClick(object sender, EventArgs e)
        {
            var state = SaveForFutureSwitch.IsToggled;
            ViewModel.Data.SaveForFuture = !state;
        }

        private void CreditCardNumber_OnClick(object sender, EventArgs e)
        {
            CreditCardNumberEntry.Focus();
        }

        private void ExpiryDate_OnClick(object sender, EventArgs e)
        {
            ExpiryDateEntry.Focus();
        }

        private void Cvv_OnClick(object sender, EventArgs e)
        {
            CvvEntry.Focus();
        }

        private async void JoinBtn_OnClicked(object sender, EventArgs e)
        {
            var ladderId = ViewModel.Data.Id;
            // The page stays disabled while the join request is pending so a second tap cannot
            // send a second join. It is re-enabled on error and after the refresh.
            IsEnabled = false;
            var saveForFuture = ViewModel.Data.SaveForFuture;
            var custPaymentProfileId = ViewModel.Data.PaymentProfileId;
            var player2 = ViewModel.Data.PlayerTwoId;
            var firstName = ViewModel.Data.FirstName;
            var lastName = ViewModel.Data.LastName;
            var email = ViewModel.Data.Email;

            var response  = await ApiCalls.LadderJoin(saveForFuture, custPaymentProfileId, null, null, player2, firstName, lastName, email, ladderId);
            // A positive error code means the join failed. Re-enabling lets the player correct the
            // details and retry, and the refresh below is skipped.
            if (response.error > 0)
            {
                SharedMethods.DecodeResponse202Error(response);
                IsEnabled = true;

                return;
            }

            var data = Session.LatestSession.data;
            var envelope = await ApiCalls.GetLadderDetailsForPlayer(
                new IntIdApiModel()
                {
                    id = ladderId
                }
            );
            // This replaces the whole Data object, so the flags set below must come after it or
            // they would be lost.
            JoinLadderViewModel.Data = envelope.data;
            JoinLadderViewModel.Data.IsOpponentRowVisible = await DashboardApiViewModel.LadderIsInTimeToChallengeState(playerLadder: data);
            JoinLadderViewModel.Data.PaymentStatus = response.data.PaymentStatus;
            vm.Data.IsJoinButtonVisible = false;
            IsEnabled = true;
        }
    }
}
