/*
 * Lets the user view and edit their own profile. On first appearance it loads the profile through
 * the view model, fills in the time zone's display name and adds a SAVE toolbar item. Saving
 * checks the fields, calls the update, stores a new password if one was set, and sends the user to
 * a login page when the username changed. The two tap handlers build a helper view model around a
 * selectable list, mark the current value and push a picker page. The view model's
 * IsNavigationLocked flag keeps save from running twice at once.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DaltaFen.Code.Constants;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Models.ApiModels.MyProfileModels;
using DaltaFen.Views.Common.PopUps;
using DaltaFen.Views.Logins;
using DaltaFen.Views.MyProfile.PartialViews;
using DaltaFen.Views.MyProfile.PartialViews.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaltaFen.Code.Extensions;

namespace DaltaFen.Views.MyProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyProfilePage : MyProfilePageXaml
    {
        /// <summary>
        /// Set from ViewModel on each appearance; being static, it is shared by all instances and
        /// holds the last one shown.
        /// </summary>
        public static MyProfileViewModel vm;
        public static MyProfilePage _page;
        public MyProfilePage()
        {
            InitializeComponent();
        }

        private void SetToolBarItems()
        {
            // Clearing first means repeated calls leave a single SAVE item, which appears only
            // once the data has loaded.
            ToolbarItems.Clear();
            var saveItem = new ToolbarItem
            {
                Text = "SAVE"
            };
            saveItem.Clicked += (o, ea) =>
            {
                SaveMyProfileBtn_OnClicked(o, ea);
            };
            ToolbarItems.Add(saveItem);
        }
        protected override async void OnAppearing()
        {
            try
            {
                vm = ViewModel;
                // Returning from the picker pages fires OnAppearing again; this flag keeps the
                // loaded and possibly edited Data from being fetched again.
                if (!vm.IsDataLoaded)
                {
                    var data = await vm.GetMyProfile();
                    if (data != null)
                    {
                        vm.Data = data;
                        if (!vm.Data.TimeZoneId.IsEmpty())
                        {
                            // The stored id is matched against each item's Value, and that item's
                            // Text becomes the name. If nothing matches, TimeZoneName keeps its
                            // old value.
                            var tz = vm.Data.TimeZoneList.Where(c => c.Value == vm.Data.TimeZoneId).FirstOrDefault();
                            if (tz != null) vm.Data.TimeZoneName = tz.Text;
                        }
                    }
                    else
                    {
                        // A null profile closes the page, and the return skips base.OnAppearing.
                        await DisplayAlert("Validation Error", "Unexpected error", "Ok");
                        await vm.Navigation.PopAsync();
                        return;
                    }

                    vm.IsDataLoaded = true;
                    SetToolBarItems();
                }
            }
            catch (Exception e)
            {
                // IsDataLoaded stays false here and no toolbar is added, so the next appearance
                // tries the load again.
                await DisplayAlert("Validation Error", "Unexpected error", "Ok");
            }

            base.OnAppearing();
        }

        private async void SaveMyProfileBtn_OnClicked(object sender, EventArgs e)
        {
            // A second tap while a save is awaiting is ignored; every return path and the catch
            // clear the lock again.
            if (!ViewModel.IsNavigationLocked)
            {
                ViewModel.IsNavigationLocked = true;

                DisplayLoadingView displayLoadingView = null;
                try
                {
                    var data = ViewModel.Data;
                    // Blank fields become null so the update carries no password when none was
                    // typed. For example, Password "abc" with an empty Confirm becomes "abc"
                    // against null and fails the match below. An empty Password with Confirm "x"
                    // skips the check.
                    if (string.IsNullOrEmpty(data.Password)) data.Password = null;
                    if (string.IsNullOrEmpty(data.ConfirmPassword)) data.ConfirmPassword = null;
                    if (!string.IsNullOrEmpty(data.Password) && data.Password != data.ConfirmPassword)
                    {
                        await DisplayAlert("Validation Error",
                            "Password and Password Confirm does not match", "Re-try");
                        ViewModel.IsNavigationLocked = false;
                        return;
                    }
                    if (string.IsNullOrEmpty(data.Email))
                    {
                        await DisplayAlert("Validation Error",
                            "Email is required field", "Re-try");
                        ViewModel.IsNavigationLocked = false;
                        return;
                    }
                    if (string.IsNullOrEmpty(data.UserName))
                    {
                        await DisplayAlert("Validation Error",
                            "Username is required field", "Re-try");
                        ViewModel.IsNavigationLocked = false;
                        return;
                    }

                    // The loading view appears only after all validation has passed.
                    displayLoadingView = await DisplayLoading("Saving Changes",
                        "Please wait while changes are being saved", "YES");

                    var result = await ViewModel.UpdateMyProfile(data);
                    // It is closed before the result alert so the two dialogs don't overlap.
                    if (displayLoadingView != null) await displayLoadingView.InvokeClose();

                    if (result.IsSuccessStatusCode)
                    {
                        await DisplayAlert("Changes Saved", "Changes was successfully saved", "Ok");
                        ViewModel.IsNavigationLocked = false;
                        // The new password is kept locally only after the server accepted it.
                        if (!ViewModel.Data.Password.IsEmpty())
                        {
                            ViewModel.StoreNewPassword(ViewModel.Data.Password);
                        }

                        // When the username changed, stored credentials are dropped and a modal
                        // login page is shown, so the user logs in again under the new name.
                        if (ViewModel.Data.OldUserName != ViewModel.Data.UserName)
                        {
                            App.StoreService.DeleteCredentials();
                            await Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(null)));
                        }
                        return;
                    }
                    else
                    {
                        await DisplayAlert("Validation Error",
                            result.Message, "Re-try");
                        ViewModel.IsNavigationLocked = false;
                        return;
                    }
                }
                catch (Exception exception)
                {
                    // This is null if the failure happened before the loading view opened.
                    if (displayLoadingView != null) await displayLoadingView.InvokeClose();
                    await DisplayAlert("Error", "Unexpected Error", "Re-try");
                    ViewModel.IsNavigationLocked = false;
                }

                displayLoadingView = null;
            }
        }

        private async void UstaRating_OnTapped(object sender, EventArgs e)
        {
            try
            {
                // This local helper view model hides the static vm within this method.
                var vm = new MyProfileHelperViewModel()
                {
                    Title = "USTA Rating",
                    Navigation = Navigation,
                    USTAList = new ObservableCollection<BaseSelectListItemViewModel>(ViewModel.GetUSTAList())
                };
                // Only the item whose Name equals the stored SkillLevel is marked selected. With
                // no skill level stored, the flags stay as GetUSTAList returned them.
                if (!ViewModel.Data.SkillLevel.IsEmptyString())
                {
                    foreach (var d in vm.USTAList)
                    {
                        d.IsSelected = ViewModel.Data.SkillLevel == d.Name;
                    }
                }
                var page = new USTAPage()
                {
                    Title = vm.Title,
                    BindingContext = vm
                };
                // Any failure while building or pushing the page is swallowed, so the tap simply
                // does nothing.
                await Navigation.PushAsync(page);
            }
            catch (Exception exception)
            {

            }
        }

        private async void TimeZone_OnTapped(object sender, EventArgs e)
        {
            try
            {
                // Each time zone's Text and Value are mapped to Name and Id so the picker works
                // with the same item type as the USTA list.
                var list = new ObservableCollection<BaseSelectListItemViewModel>(ViewModel.Data.TimeZoneList.Select(c => new BaseSelectListItemViewModel()
                {
                    Name = c.Text,
                    Id = c.Value
                }));
                var vm = new MyProfileHelperViewModel()
                {
                    Title = "Time Zone",
                    Navigation = Navigation,
                    TimeZoneList = list
                };
                if (!ViewModel.Data.TimeZoneId.IsEmptyString())
                {
                    foreach (var d in vm.TimeZoneList)
                    {
                        // Time zones are matched on Id, the stored Value, while USTA ratings are
                        // matched on Name.
                        d.IsSelected = ViewModel.Data.TimeZoneId == d.Id;
                    }
                }
                var page = new SelectTimeZonePage()
                {
                    Title = vm.Title,
                    BindingContext = vm
                };
                // As with the rating picker, exceptions here are caught and ignored.
                await Navigation.PushAsync(page);
            }
            catch (Exception exception)
            {

            }
        }
    }
}
