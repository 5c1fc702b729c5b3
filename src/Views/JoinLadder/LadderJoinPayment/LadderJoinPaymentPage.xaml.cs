/*
 * Code-behind for a Xamarin.Forms payment page. Tap handlers on row labels move focus into the
 * matching entry fields or hand off to navigation helpers for picking a payment profile or
 * partner. Card-field visibility and the profile display text are derived from the ladder's stored
 * payment profile id.
 */
using System;
using System.Linq;
using DaltaFen.Views.JoinLadder.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.JoinLadder.LadderJoinPayment
{
    [XamlFilePath("Views\\JoinLadder\\LadderJoinPayment\\LadderJoinPaymentPage.xaml")]
    public partial class LadderJoinPaymentPage : LadderJoinPaymentPageXaml
    {
        /// <summary>
        /// Static so the static ToggleCardContent can reach it; it must be assigned before that
        /// method runs.
        /// </summary>
        public static JoinLadderPaymentViewModel vm;

        private Controls.AdminEntry CreditCardNumberEntry, ExpiryDateEntry, CvvEntry, FirstNameEntry, LastNameEntry, EmailEntry;
        private Switch SaveForFutureSwitch;

        public LadderJoinPaymentPage()
        {
            InitializeComponent();
            // Pages pushed from this one show a back button with no title text.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        private void PopulatePaymentProfileDropdownData(VmLadderInfo ladder)
        {
            // With no profile id, the display text is left unchanged.
            if (ladder.PaymentProfileId != null)
            {
                // Select-list values are strings, so the id is compared in string form; for
                // example, id 7 matches Value "7".
                var item = ladder.PlayerPaymentProfileSelectListItems.FirstOrDefault(v => v.Value == ladder.PaymentProfileId.ToString());

                if (item != null)
                {
                    ladder.PaymentProfileDisplay = item.Text;
                }

            }
        }

        public static void ToggleCardContent()
        {
            // A stored profile id above zero hides the card entry fields; zero or below shows
            // them.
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
            NavigateToPaymentProfileSelectListItem();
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
            // The flag is stored as the opposite of the switch's current state, so a tap while the
            // switch is off stores true.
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
    }
}
