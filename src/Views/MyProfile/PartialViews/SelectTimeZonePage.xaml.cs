using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using DaltaFen.Views.MyProfile.PartialViews.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.MyProfile.PartialViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectTimeZonePage : SelectTimeZonePageXaml
	{
        public static MyProfileHelperViewModel vm; //The viewmodel of the Instance
        public static SelectTimeZonePage _page; //The Instance of the Page

        public SelectTimeZonePage()
        {
            InitializeComponent();

            // Only the most recently constructed page is kept.
            _page = this;
            NavigationPage.SetBackButtonTitle(this, string.Empty); //When navigating from this page, don't show its title on the back button
        }

        /// <summary>
        /// Save the ViewModel to a static var
        /// </summary>
        protected override void OnAppearing()
        {
            vm = ViewModel;
            base.OnAppearing();
        }

        /// <summary>
        /// Called when the user selects a time zone
        /// </summary>
        private async void List_OnItemTapped(object sender, EventArgs eventArgs)
        {
            try
            {
                // Read the item before clearing SelectedItem, since clearing it sets the value to
                // null.
                BaseSelectListItemViewModel itemSelected = (BaseSelectListItemViewModel)((ListView)sender).SelectedItem;
                ((ListView)sender).SelectedItem = null;

                // The null branch clears only the id; TimeZoneName keeps its previous value.
                if (itemSelected == null)
                {
                    MyProfilePage.vm.Data.TimeZoneId = "";
                }
                else
                {
                    itemSelected.IsSelected = true;

                    // Writes into the profile page's static view model, so MyProfilePage.vm must
                    // be set; otherwise the exception is swallowed and the page stays open.
                    MyProfilePage.vm.Data.TimeZoneId = itemSelected.Id;
                    MyProfilePage.vm.Data.TimeZoneName = itemSelected.Name;
                }

                await ViewModel.Navigation.PopAsync();
            }
            catch (Exception) { }
        }
	}
}
