/*
 * When the payment page appears, it may first push a partner picker, then record the view model
 * and refresh the payment profile dropdown and card content. Both picker methods turn
 * string-valued items into VmCustomSelectListItem entries, mark as selected the entry whose value
 * matches the current id, and push a CustomSelectListItemPage whose view model carries a
 * CustomSelectListItemEnum tag naming this page as the caller.
 */
using System;
using System.Linq;
using DaltaFen.Views.Base.CustomSelectListItem;
using Xamarin.Forms;

namespace DaltaFen.Views.JoinLadder.LadderJoinPayment
{
    public partial class LadderJoinPaymentPage : LadderJoinPaymentPageXaml
    {
        protected override async void OnAppearing()
        {
            var ladder = ViewModel.Data;
            // The partner picker opens only while vm is still unset, before its first assignment
            // below, and only for ladder type ids 2, 4, 5 or 7.
            if (vm == null)
            {
                if (ladder.LadderTypeId == 2 || ladder.LadderTypeId == 4 || ladder.LadderTypeId == 5 || ladder.LadderTypeId == 7)
                {
                    // This call is not awaited, so the rest of OnAppearing runs while the picker
                    // page is being pushed.
                    NavigateToPartnerSelectListItem();
                }
            }
            vm = ViewModel;
            PopulatePaymentProfileDropdownData(ladder);
            ToggleCardContent();
            base.OnAppearing();
        }

        private async void NavigateToPartnerSelectListItem()
        {
            var ladder = ViewModel.Data;
            // Convert.ToInt32 throws on a non-numeric Value; selection compares strings, so a
            // player with Value "12" starts selected when PartnerId is 12.
            var list = ladder.Players.Select(x => new VmCustomSelectListItem
            {
                Id = Convert.ToInt32(x.Value),
                Label = x.Text,
                IsSelected = x.Value == ladder.PartnerId.ToString()
            }).ToList();

            var page = new CustomSelectListItemPage
            {
                Title = "Select Partner To Join " + ladder.Name,
                BindingContext = new CustomSelectListItemViewModel
                {
                    Navigation = Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.JoinLadderPayment,
                    CustomList = list,
                    LadderName = ladder.Name,
                    LadderId = ladder.Id
                }
            };
            await Navigation.PushAsync(page);
        }

        private async void NavigateToPaymentProfileSelectListItem()
        {
            // Same mapping as the partner list, but this picker's view model gets no ladder name
            // or id.
            var list = ViewModel.Data.PlayerPaymentProfileSelectListItems.Select(x => new VmCustomSelectListItem
            {
                Id = Convert.ToInt32(x.Value),
                Label = x.Text,
                IsSelected = x.Value == ViewModel.Data.PaymentProfileId.ToString()
            }).ToList();

            var page = new CustomSelectListItemPage
            {
                Title = "Select Payment Profile",
                BindingContext = new CustomSelectListItemViewModel
                {
                    Navigation = Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.JoinLadderPaymentProfilePayment,
                    CustomList = list
                }
            };
            await Navigation.PushAsync(page);
        }
    }
}
