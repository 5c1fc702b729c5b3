/*
 * Lets the user pick a skill level from a list: a tap writes the chosen item's name into
 * MyProfilePage's shared view model and then pops this page off the navigation stack.
 */
using System;
using DaltaFen.Views.MyProfile.PartialViews.ViewModels;
using Xamarin.Forms;

// ReSharper disable InconsistentNaming

namespace DaltaFen.Views.MyProfile.PartialViews
{
    public partial class USTAPage : USTAPageXaml
    {
        public static MyProfileHelperViewModel vm;
        public static USTAPage _page;

        public USTAPage()
        {
            InitializeComponent();

            // Static reference to the most recently constructed page.
            _page = this;

            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        protected override void OnAppearing()
        {
            // Set on every appearance, so vm holds the view model of the page that appeared last.
            vm = ViewModel;

            base.OnAppearing();
        }

        private async void USTAList_OnItemTapped(object sender, EventArgs eventArgs)
        {
            try
            {
                var listView = (ListView)sender;
                // The item is read before the selection is cleared, so it survives the reset.
                var item = listView.SelectedItem;
                listView.SelectedItem = null;

                var itemViewModel = (BaseSelectListItemViewModel)item;
                // With no selected item, the skill level is set to an empty string.
                if (itemViewModel == null)
                    MyProfilePage.vm.Data.SkillLevel = "";
                else
                {
                    itemViewModel.IsSelected = true;
                    MyProfilePage.vm.Data.SkillLevel = itemViewModel.Name;
                }

                // Navigation happens only after the skill level is written.
                await ViewModel.Navigation.PopAsync(true);
            }
            catch (Exception)
            {
                //do nothing
            }
        }
    }
}
