/*
 * Code-behind for a match-proposal form. On each appearance it loads the ladder's proposal data,
 * but only the first time. It then turns the data's locations and players into selectable items
 * and resolves names for any ids already chosen. Tapping the location, partner or opponent rows
 * pushes a selection page bound to a view model built from those items. The propose button checks
 * date and time, copies the choices into vm.Data, asks for confirmation and sends it through
 * ViewModel.ProposeMatch. Every handler reads the static vm, which OnAppearing assigns, so they
 * rely on the page having appeared first.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using DaltaFen.Controls;
using DaltaFen.Views.Base.CustomSelectListItem;
using DaltaFen.Code.Extensions;
using DaltaFen.Code.Constants;
using DaltaFen.Views.MyCurrentLadder.ViewModels;
using DaltaFen.Views.Common.PopUps;
using DaltaFen.Models.ApiModels.Base;

namespace DaltaFen.Views.MyCurrentLadder.ProposeMatch
{
    public partial class ProposeMatchPage : ProposeMatchPageXaml
    {
        /// <summary>
        /// Reassigned from ViewModel on every appearance; being static, it holds whichever page
        /// instance appeared last.
        /// </summary>
        public static ProposeMatchViewModel vm;
        public static ProposeMatchPage _page;

        public ProposeMatchPage()
        {
            InitializeComponent();

            // Each construction overwrites this static, so it refers to the most recently created
            // page.
            _page = this;

            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Done before the try so the handlers below can read vm even if loading fails.
            vm = ViewModel;
            try
            {
                // Data is loaded on the first appearance only, so a return from a selection page keeps
                // what the user entered in the form (other location, show-my-email).
                vm.Data = vm.Data ?? await App.ApiManager.GetProposeMatchModel(vm.LadderId);
                // Rebuilt from LocationsSelectListItem on every appearance, so IsSelected flags
                // set on the previous items are dropped. A Value that is not an integer makes
                // Convert.ToInt32 throw, which lands in the catch below.
                vm.Data.CustomList = vm.Data.LocationsSelectListItem.Select(x => new VmCustomSelectListItem { Id = Convert.ToInt32(x.Value), Label = x.Text }).ToList();
                vm.Data.IsLocationVisible = vm.Data.LocationsSelectListItem.Any();
                // The "or" label only makes sense when both a preferred-location entry is allowed
                // and at least one location exists to choose from.
                vm.Data.IsOrLabelVisible = vm.Data.AllowPreferredLocation && vm.Data.IsLocationVisible;

                // With exactly one location it is chosen automatically. Because this runs on every
                // appearance, it also overwrites any earlier LocationId with that single location.
                if (vm.Data.CustomList.Count == 1)
                {
                    vm.LocationName = vm.Data.CustomList[0].Label;
                    vm.LocationId = vm.Data.CustomList[0].Id;
                }

                // Ids chosen on the selection pages are turned back into display names by matching
                // them against the freshly built player list. An id with no match leaves the
                // earlier name in place.
                if (vm.Data.IsIndividualLadder)
                {
                    vm.PlayerCustomList = vm.Data.Players.Select(x => new VmCustomSelectListItem { Id = Convert.ToInt32(x.Value), Label = x.Text }).ToList();

                    if (vm.PartnerId != null)
                    {
                        var partner = vm.PlayerCustomList.FirstOrDefault(c => c.Id == vm.PartnerId);
                        if (partner != null)
                        {
                            vm.PartnerName = partner.Label;
                        }
                    }
                    if (vm.OpponentId != null)
                    {
                        var opp = vm.PlayerCustomList.FirstOrDefault(c => c.Id == vm.OpponentId);
                        if (opp != null)
                        {
                            vm.OppName = opp.Label;
                        }
                    }
                    if (vm.OppPartnerId != null)
                    {
                        var oppartner = vm.PlayerCustomList.FirstOrDefault(c => c.Id == vm.OppPartnerId);
                        if (oppartner != null)
                        {
                            vm.OppPartnerName = oppartner.Label;
                        }
                    }
                }
                // Only reached when every step above succeeds, so a failed load leaves
                // IsDataLoaded false.
                vm.IsDataLoaded = true;
            }
            catch (Exception)
            {
                await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
            }
        }

        private async void LocationTapped(object sender, EventArgs e)
        {
            try
            {
                var page = new CustomSelectListItemPage { Title = "Locations" };
                if (vm.LocationId.HasValue)
                {
                    // The flag is set on the same item object the selection page receives, so the
                    // current location appears preselected there.
                    var location = vm.Data.CustomList.Where(c => c.Id == vm.LocationId.Value).FirstOrDefault();
                    if (location != null)
                    {
                        location.IsSelected = true;
                    }
                }
                // CustomList is the vm.Data.CustomList reference itself, so IsSelected changes
                // made by the selection page land on these items.
                var model = new CustomSelectListItemViewModel()
                {
                    Title = page.Title,
                    Navigation = Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.Location,
                    CustomList = vm.Data.CustomList
                };
                page.BindingContext = model;
                await Navigation.PushAsync(page);
            }
            catch (Exception exc)
            {
            }
        }

        private async void ProposeMatchBtn_OnClicked(object sender, EventArgs e)
        {
            DisplayLoadingView loading = null;
            try
            {
                // IsBusy blocks a second tap while a proposal is in progress; each exit path below
                // resets it to false.
                if (ViewModel.IsBusy)
                {
                    return;
                }
                ViewModel.IsBusy = true;

                if (vm.MatchDate == null)
                {
                    await DisplayAlert("Validation Error", "Date is required", "Re-try");
                    ViewModel.IsBusy = false;
                    return;
                }

                if (vm.MatchTime == null)
                {
                    await DisplayAlert("Validation Error", "Time is required", "Re-try");
                    ViewModel.IsBusy = false;
                    return;
                }

                // No chosen location is sent as 0.
                vm.Data.Location = vm.LocationId ?? 0;
                vm.Data.LocationName = vm.LocationName;
                vm.Data.MatchDate = vm.MatchDate;
                vm.Data.MatchTime = vm.MatchTime;
                vm.Data.PartnerId = vm.PartnerId;
                vm.Data.OpponentId = vm.OpponentId;
                vm.Data.OppPartnerId = vm.OppPartnerId;

                vm.Data.PartnerName = vm.PartnerName;
                vm.Data.OppName = vm.OppName;
                vm.Data.OppPartnerName = vm.OppPartnerName;

                // Text for the confirmation: the chosen location name takes priority, then
                // PreferredLocation, else nothing. For example, with no LocationName and
                // PreferredLocation "Court 3", it reads "at Court 3".
                var location = !vm.Data.LocationName.IsEmpty() ? $"at {vm.Data.LocationName}" : !vm.Data.PreferredLocation.IsEmpty() ? $"at {vm.Data.PreferredLocation}" : string.Empty;
                var displayAlert = false;

                if (vm.Data.IsIndividualLadder)
                {
                    // An individual ladder gets open-proposal wording with no date or location.
                    displayAlert = await DisplayAlert(string.Empty, $"You are about to issue an open proposal to all players on this ladder. Do you want to proceed?", "Yes", "No");
                }
                else
                {
                    // Value is safe to read here because MatchDate and MatchTime were checked for
                    // null above. The time is combined into the date for display.
                    displayAlert = await DisplayAlert(string.Empty, $"Are you sure you wish to propose a match for {vm.Data.MatchDate.Value.AppendTime(vm.Data.MatchTime.Value).DisplayDateTime() } {location}", "Yes", "No");
                }

                if (displayAlert)
                {
                    // Kept in the outer variable so the catch can close the popup if ProposeMatch
                    // throws.
                    loading = await DisplayLoading("Propose Match", "Please wait while changes are being saved", "Ok");
                    GenericApiModel result = await ViewModel.ProposeMatch(vm.Data);
                    if (loading != null)
                    {
                        await loading.InvokeClose();
                    }
                    // A null result is treated as an unexpected failure, separate from a response
                    // that reports an error.
                    if (result == null)
                    {
                        ViewModel.IsBusy = false;
                        await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
                        return;
                    }
                    // The server's own message is shown when the status code signals failure.
                    if (!result.IsSuccessStatusCode)
                    {
                        ViewModel.IsBusy = false;
                        await DisplayAlert("Validation Error", result.Message, "Re-try");
                        return;
                    }
                    await DisplayAlert("Success", "Propose Match Successfully Processed", "Ok");
                    ViewModel.IsBusy = false;
                    // Leaves the form only after success; every failure path keeps the entered
                    // values so the user can retry.
                    await Navigation.PopAsync();
                }
                // Reached when the user answers No, and again after a successful pop.
                ViewModel.IsBusy = false;
            }
            catch (Exception exc)
            {
                // The loading popup is closed and the button freed, so the form can be sent again.
                if (loading != null)
                    await loading.InvokeClose();
                ViewModel.IsBusy = false;
                await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
            }
        }

        private async void MyPartnerTapped(object sender, EventArgs e)
        {
            try
            {
                var page = new CustomSelectListItemPage { Title = "My Partner" };
                if (vm.PartnerId.HasValue)
                {
                    var partner = vm.PlayerCustomList.FirstOrDefault(c => c.Id == vm.PartnerId.Value);
                    if (partner != null)
                    {
                        partner.IsSelected = true;
                    }
                }
                // Players already chosen as either opponent are left out, so one player can't fill
                // two slots. Comparing an int with a null id is never equal, so an unset slot
                // excludes nobody. For example, with OpponentId 7 and no OppPartnerId, only player
                // 7 is removed.
                var filteredItems = vm.PlayerCustomList.Where(c => (c.Id != vm.OpponentId && c.Id != vm.OppPartnerId)).ToList();
                var model = new CustomSelectListItemViewModel()
                {
                    Title = page.Title,
                    Navigation = Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.MyPartner,
                    CustomList = filteredItems
                };
                page.BindingContext = model;
                await Navigation.PushAsync(page);
            }
            catch (Exception exc)
            {
            }
        }

        private async void OPP1Tapped(object sender, EventArgs e)
        {
            try
            {
                var page = new CustomSelectListItemPage { Title = "Opponent #1" };
                if (vm.OpponentId.HasValue)
                {
                    var opponent = vm.PlayerCustomList.FirstOrDefault(c => c.Id == vm.OpponentId.Value);
                    if (opponent != null)
                    {
                        opponent.IsSelected = true;
                    }
                }
                // Same rule for the first opponent: the partner and second opponent are excluded.
                var filteredItems = vm.PlayerCustomList.Where(c => (c.Id != vm.PartnerId && c.Id != vm.OppPartnerId)).ToList();
                var model = new CustomSelectListItemViewModel()
                {
                    Title = page.Title,
                    Navigation = Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.Opp1,
                    CustomList = filteredItems
                };
                page.BindingContext = model;
                await Navigation.PushAsync(page);
            }
            catch (Exception exc)
            {
            }
        }

        private async void OPP2Tapped(object sender, EventArgs e)
        {
            try
            {
                var page = new CustomSelectListItemPage { Title = "Opponent #2" };
                if (vm.OppPartnerId.HasValue)
                {
                    var oppPartner = vm.PlayerCustomList.FirstOrDefault(c => c.Id == vm.OppPartnerId.Value);
                    if (oppPartner != null)
                    {
                        oppPartner.IsSelected = true;
                    }
                }
                // Same rule for the second opponent: the partner and first opponent are excluded.
                var filteredItems = vm.PlayerCustomList.Where(c => (c.Id != vm.PartnerId && c.Id != vm.OpponentId)).ToList();
                var model = new CustomSelectListItemViewModel()
                {
                    Title = page.Title,
                    Navigation = Navigation,
                    SelectedCustomPage = CustomSelectListItemEnum.Opp2,
                    CustomList = filteredItems
                };
                page.BindingContext = model;
                await Navigation.PushAsync(page);
            }
            catch (Exception exc)
            {
            }
        }
    }
}
