/*
 * Code-behind for a payments list page: each time the page appears it runs the view model's load
 * command, tapped rows are deselected at once, and a row's receipt button fetches that charge's
 * receipt URL and opens it on the device.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaltaFen.Views.AllPayments.ViewModels;

namespace DaltaFen.Views.AllPayments
{
    public partial class AllPaymentsPage : AllPaymentsPageXaml
    {
        public AllPaymentsPage()
        {
            InitializeComponent();
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.LoadCommand.Execute(null);
            base.OnAppearing();
        }

        /// <summary>
        /// Clearing the selection keeps no row highlighted.
        /// </summary>
        private void Payment_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        private async void ViewReceiptBtn_OnClicked(object sender, EventArgs e)
        {
            // The button inherits its row's binding context, which this cast requires to be a
            // TransactionDto.
            var selectedPayment = (TransactionDto)((Button)sender).BindingContext;
            var result = await App.ApiManager.GetReceiptUrlByChargeId(selectedPayment.StripeChargeId);
            // A failed response is ignored silently, so no receipt opens and no error is shown.
            if (result.IsSuccessStatusCode)
            {
                Device.OpenUri(new Uri(result.Data));
            }
        }
    }
}
