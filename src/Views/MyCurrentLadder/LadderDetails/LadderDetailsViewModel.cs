/*
 * Holds one ladder's details for a page. The LoadCommand fetches them by LadderId from
 * App.ApiManager and publishes them through Data, which raises change notification. LadderId must
 * be set before the command runs. An unauthorized failure deletes the stored credentials and opens
 * a modal login page, and any other failure shows an alert. The two leave methods forward to the
 * API and return its result without handling errors.
 */
using System;
using System.Threading.Tasks;
using DaltaFen.Code.Exceptions;
using DaltaFen.Code.Services;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.ViewModels;
using DaltaFen.Views.Logins;
using DaltaFen.Views.MyCurrentLadder.ViewModels;
using Xamarin.Forms;

namespace DaltaFen.Views.MyCurrentLadder.LadderDetails
{
    public class LadderDetailsViewModel : BaseViewModel
    {
        public LadderDetailsViewModel() : base(null)
        {
            // Credentials store, used only to clear credentials after an unauthorized load.
            storeService = DependencyService.Get<ICredentialsService>();
        }

        private ICredentialsService storeService;

        public bool _IsDataLoaded;
        public bool IsDataLoaded
        {
            get => _IsDataLoaded;
            set
            {
                _IsDataLoaded = value;
                OnPropertyChanged("IsDataLoaded");
            }
        }
        public int LadderId { get; set; }

        public VmLadderDetails _data;
        public VmLadderDetails Data
        {
            get => _data;
            set
            {
                _data = value;
                OnPropertyChanged("Data");
            }
        }

        private Command _loadCommand;
        public Command LoadCommand =>
            _loadCommand ?? (_loadCommand = new Command(ExecuteCommand));


        /// <summary>
        /// Team leaving
        /// </summary>
        public async Task<GenericApiModel> PlayerRemoveFromLadder(int ladderId, int teamId)        
        {
           // Failures propagate to the caller; unlike the load command, nothing here catches them.
           return await App.ApiManager.PlayerRemoveFromLadder(ladderId, teamId);
        }

        public async Task<GenericApiModel> TemporaryLeaveLadder(int ladderId, int teamId)
        {
            return await App.ApiManager.TemporaryLeaveLadder(ladderId, teamId);
        }

        private async void ExecuteCommand()
        {
            try
            {
                // The command was built without a canExecute predicate, so this only notifies
                // listeners and does not stop a second run.
                LoadCommand.ChangeCanExecute();

                // Uses whatever LadderId holds when the command runs. Data is replaced only on
                // success, so a failed load keeps the previous value.
                var res = await App.ApiManager.GetLadderDetails(LadderId);
                Data = res;
            }
            catch (Exception e)
            {
                // Exact type match: subclasses of UnauthorizedRequestException fall through and
                // are shown as an error like any other failure.
                if (e.GetType() == typeof(UnauthorizedRequestException))
                {
                    // Looked up again if the constructor's lookup left it null.
                    if (storeService == null)
                        storeService = DependencyService.Get<ICredentialsService>();
                    storeService.DeleteCredentials();
                    // The login page receives the exception message and is wrapped by
                    // NavigationPageHelper, then shown modally over the current stack.
                    await Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(e.Message)));
                }
                else
                {
                    // The single button only closes the alert; nothing here reruns the load.
                    await Application.Current.MainPage.DisplayAlert("Error", "Unexpected Error, please try again", "Re-try");
                }
            }
            finally
            {
                LoadCommand.ChangeCanExecute();
            }
        }

    }
}
