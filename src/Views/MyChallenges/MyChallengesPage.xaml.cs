/*
 * Each time the page appears it reloads the challenge list and stores its view model in a static
 * field, so RefreshPage can reload the list without a page reference.
 */
#region

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace DaltaFen.Views.MyChallenges
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyChallengesPage : MyChallengesPageXaml
    {
        /// <summary>
        /// Set only in OnAppearing, so calling RefreshPage earlier finds it null.
        /// </summary>
        public static MyChallengesViewModel vm;

        public MyChallengesPage()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.LoadMyChallengesCommand.Execute(null);
            vm = ViewModel;
        }

        private void MyChallengesList_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var list = (ListView)sender;
            // Clearing the selection lets the same row be tapped again.
            list.SelectedItem = null;
        }

        public static void RefreshPage()
        {
            vm.LoadMyChallengesCommand.Execute(null);
        }
    }
}
