/*
 * Lists the ladders a player can join and handles each row's Join and View Rules buttons, whose
 * BindingContext is that row's VmLadderInfo. Join goes one of three ways. A ladder needing payment
 * opens the payment page, and ladder types 2, 4, 5 and 7 open a partner picker. Any other ladder
 * asks for confirmation, calls JoinLadder on the view model and swaps this page for the ladder's
 * details page. ViewModel.IsBusy stops a second tap from starting another join while one is under
 * way. The join call goes through the static vm, which OnAppearing sets to this page's view model.
 */
using System;
using System.Linq;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Views.Base.CustomSelectListItem;
using DaltaFen.Views.Common.PopUps;
using DaltaFen.Views.JoinLadder.LadderJoinPayment;
using DaltaFen.Views.JoinLadder.ViewModels;
using DaltaFen.Views.JoinLadder.ViewRules;
using DaltaFen.Views.MyCurrentLadder.LadderDetails;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.JoinLadder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JoinLadderPage : JoinLadderPageXaml
    {
        public static JoinLadderViewModel vm;
        /// <summary>
        /// Holds the most recently constructed page; each new instance overwrites it.
        /// </summary>
        public static JoinLadderPage _page;
        public JoinLadderPage()
        {
            InitializeComponent();
            _page = this;
            // Pages pushed on top of this one show a back button with no text instead of this
            // page's title.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        /// <summary>
        /// Runs each time the page shows, including on return from payment or partner selection, so
        /// the list is reloaded. Load errors are shown by the view model.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                // The payment and partner pages return here without clearing the busy flag.
                ViewModel.IsBusy = false;
                ViewModel.LoadCommand.Execute(null);
                vm = this.ViewModel;
            }
            catch (Exception)
            {
            }
        }

        private void LadderList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var list = (ListView)sender;
            // Clearing the selection stops the row staying highlighted and lets a tap on the same
            // row raise ItemSelected again.
            list.SelectedItem = null;
        }

        private async void JoinBtn_OnClicked(object sender, EventArgs e)
        {
            DisplayLoadingView viewPopup = null;
            try
            {
                var btn = (Button)sender;
                // The row's VmLadderInfo comes from the button's BindingContext; if the cast
                // fails, the catch shows the generic error.
                var data = (VmLadderInfo) btn.BindingContext;
                // While a join is under way any further tap returns at once, so one tap cannot
                // push two pages or send two join requests.
                if (ViewModel.IsBusy)
                {
                    return;
                }
                ViewModel.IsBusy = true;
                // Payment is checked before the ladder type, so a paid ladder of type 2, 4, 5 or 7
                // opens the payment page, not the partner picker. This branch and the partner
                // branch leave IsBusy true.
                if (data.IsPaymentRequired)
                {
                    var page = new LadderJoinPaymentPage()
                    {
                        Title = $"Join {data.Name}",
                        BindingContext = new JoinLadderPaymentViewModel()
                        {
                            Data = data,
                        }
                    };
                    await Navigation.PushAsync(page);
                    return;
                }
                if(data.LadderTypeId == 2 || data.LadderTypeId == 4 || data.LadderTypeId == 5 || data.LadderTypeId == 7)
                {
                    var page = new CustomSelectListItemPage
                    {
                        Title = $"Select Partner To Join {data.Name}",
                    };
                    // Each player's Value is converted to an int Id. A Value that cannot be
                    // converted throws, and the catch shows the generic error.
                    var list = data.Players.Select(x => new VmCustomSelectListItem()
                    {
                        Id = Convert.ToInt32(x.Value),
                        Label = x.Text,
                    })
                        .ToList();
                    // The picker gets the JoinLadder mode, the ladder id and name, and this page's
                    // Navigation, since it is pushed without any other link back to this page.
                    var VM = new CustomSelectListItemViewModel
                    {
                        Title = page.Title,
                        Navigation = Navigation,
                        SelectedCustomPage = CustomSelectListItemEnum.JoinLadder,
                        CustomList = list,
                        LadderName = data.Name,
                        LadderId = data.Id,
                    };
                    page.BindingContext = VM;
                    await Navigation.PushAsync(page);
                    return;
                }
                var result = await DisplayAlert(string.Empty, $"Are you sure to join {data.Name} ladder?", "Yes", "No");
                // Answering No clears the busy flag so the button works again.
                if (!result)
                {
                    ViewModel.IsBusy = false;
                    return;
                }
                ViewModel.IsBusy = true;
                // The popup may be null, so both this path and the catch check it before closing
                // it.
                viewPopup = await DisplayLoading("Joining Ladder", "Please wait while changes are being saved", "Ok");
                var apiResult = await vm.JoinLadder(data.Id);
                
                if(viewPopup != null)
                    await viewPopup.InvokeClose();
                
                // A null result and a failed status both leave the player on this page with the
                // button enabled again. Only a failure shows the server's Message.
                if (apiResult == null)
                {
                    ViewModel.IsBusy = false;
                    await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
                    return;
                }

                if (!apiResult.IsSuccessStatusCode)
                {
                    ViewModel.IsBusy = false;
                    await DisplayAlert("Validation Error", apiResult.Message, "Re-try");
                    return;
                }

                // The last entry in the stack is the page being shown, normally this one. Removing
                // it before the push means Back from the details page skips the join list.
                var prevPage = Navigation.NavigationStack.LastOrDefault();
                Navigation.RemovePage(prevPage);
                var ladderDetailsPage = new LadderDetailsPage()
                {
                    Title = $"{data.Name} Details",
                };
                var ladderDetailsVm = new LadderDetailsViewModel
                {
                    Title = ladderDetailsPage.Title,
                    LadderId = data.Id,
                    Navigation = Navigation,
                };
                ladderDetailsPage.BindingContext = ladderDetailsVm;
                await Navigation.PushAsync(ladderDetailsPage);
                ViewModel.IsBusy = false;
            }
            catch (Exception ex)
            {
                if (viewPopup != null)
                    await viewPopup.InvokeClose();
                
                ViewModel.IsBusy = false;
                await DisplayAlert("Validation Error", "Unexpected Error, please try again", "Re-try");
            }
        }

        /// <summary>
        /// The rules page is opened with the ladder id. It is not guarded by IsBusy, and any error
        /// is dropped without a message.
        /// </summary>
        private async void ViewRulesBtn_OnClicked(object sender, EventArgs e)
        {
            try
            {
                var btn = (Button)sender;
                var data = (VmLadderInfo)btn.BindingContext;
             
                var page = new ViewRulesPage
                {
                    Title = $"View {data.Name}",
                };
               
                var VM = new ViewRulesViewModel
                {
                    Title = page.Title,
                    LadderId = data.Id,
                    Navigation = Navigation,
                };
                page.BindingContext = VM;

                await Navigation.PushAsync(page);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
