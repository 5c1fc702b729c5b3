/*
 * Loads every match of one ladder from the API when LoadMatchesCommand runs and exposes the result
 * as a bindable list with empty and loaded flags. LadderId must be set before the command
 * executes, because it is read at that point. An unauthorized response clears the stored
 * credentials and opens the login page modally with the exception's message. Any other failure
 * shows a generic alert and leaves the previous list in place.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DaltaFen.Code.Services;
using Xamarin.Forms;
using Rg.Plugins.Popup;
using DaltaFen.Views.Logins;
using DaltaFen.Code.Exceptions;
using DaltaFen.ViewModels;
using DaltaFen.Views.AllMatches.ViewModels;

namespace DaltaFen.Views.AllMatches.AllLadderMatches
{
    public class AllLadderMatchesViewModel: BaseViewModel
    {
        private ICredentialsService storeService;

        public AllLadderMatchesViewModel() : base()
        {
            storeService = DependencyService.Get<ICredentialsService>();
        }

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

        private ObservableCollection<AllLadderMatchesDto> _allMatchesList;
        public ObservableCollection<AllLadderMatchesDto> AllMatchesList
        {
            get => _allMatchesList;
            set
            {
                _allMatchesList = value;
                OnPropertyChanged("AllMatchesList");
            }
        }

        public int LadderId { get; set; }

        private Command _loadMatchesCommand;
        public Command LoadMatchesCommand
        {
            // Created on first access; with no canExecute delegate it always reports executable,
            // so the ChangeCanExecute calls only raise CanExecuteChanged and don't block a second
            // run while one is in flight.
            get => _loadMatchesCommand ?? (_loadMatchesCommand = new Command(ExecuteLoadEventsCommand));
        }

        private async void ExecuteLoadEventsCommand()
        {
            try
            {
                LoadMatchesCommand.ChangeCanExecute();
                var matchEvents = await App.ApiManager.GetAllLadderMatches(this.LadderId);
                // A null result makes this constructor throw, which lands in the generic error
                // alert.
                this.AllMatchesList = new ObservableCollection<AllLadderMatchesDto>(matchEvents);
                this.IsEmptyList = !AllMatchesList.Any();
                // Only reached on success, so IsDataLoaded keeps its previous value after a
                // failure.
                IsDataLoaded = true;
            }
            catch (Exception ex)
            {
                // Exact type match, so a subclass of UnauthorizedRequestException falls through
                // and is shown as an error like any other failure.
                if (ex.GetType() == typeof(DaltaFen.Code.Exceptions.UnauthorizedRequestException))
                {
                    if (storeService == null) storeService = DependencyService.Get<ICredentialsService>();
                    storeService.DeleteCredentials();
                    await Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(ex.Message)));
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Unexpected Error, please try again", "Re-try");
                }
            }
            LoadMatchesCommand.ChangeCanExecute();
        }
    }
}
