/*
 * Loads the player's recent matches from App.ApiManager when LoadMyRecentMatchesCommand runs, and
 * exposes the list, a loaded flag and a background colour as properties that raise change
 * notifications for bindings. A failure whose type is exactly UnauthorizedRequestException clears
 * stored credentials through ICredentialsService and opens a login page modally, passing the
 * exception message. Any other failure shows an alert instead. The credentials service is resolved
 * in the constructor and resolved again at failure time if it is still null.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using DaltaFen.Code.Exceptions;
using DaltaFen.Code.Services;
using DaltaFen.Models.ApiModels.MyRecentMatchesModels;
using DaltaFen.ViewModels;
using DaltaFen.Views.Logins;

namespace DaltaFen.Views.MyRecentMatches
{
    public class MyRecentMatchesViewModel : BaseViewModel
    {
        public MyRecentMatchesViewModel() : base(null) {
            this.storeService = DependencyService.Get<ICredentialsService>();
        }

        ICredentialsService storeService;

        #region private attributes

        public bool _IsDataLoaded;

        public Color _BackgroundColor;

        private ObservableCollection<MyRecentMatchesDto> _recentMatchesList;

        private Command _loadMyRecentMatchesCommand;

        #endregion

        #region public properties

        public bool IsDataLoaded {
            get { return _IsDataLoaded; }
            set {
                _IsDataLoaded = value;
                OnPropertyChanged("IsDataLoaded");
            }
        }

        public Color BackgroundColor {
            get { return _BackgroundColor; }
            set {
                _BackgroundColor = value;
                OnPropertyChanged("BackgroundColor");
            }
        }
        public bool IsPoolRefresh { get; set; }

        public ObservableCollection<MyRecentMatchesDto> RecentMatchesList
        {
            get { return _recentMatchesList; }
            set
            {
                _recentMatchesList = value;
                OnPropertyChanged("RecentMatchesList");
            }
        }

        public Command LoadMyRecentMatchesCommand {
            get {
                // The command is created lazily on first read and cached, so every later read
                // returns the same instance.
                return _loadMyRecentMatchesCommand ??
                       (_loadMyRecentMatchesCommand = new Command(ExecuteLoadEventsCommand));
            }
        }

        #endregion

        #region commands

        private async void ExecuteLoadEventsCommand()
        {
            // This notifies bound controls to re-query CanExecute; the command is built without a
            // predicate, so it still reports itself as executable.
            LoadMyRecentMatchesCommand.ChangeCanExecute();

            try
            {
                var recentMatches = await App.ApiManager.GetPlayerRecentMatches();

                // A new collection replaces the old one, so the setter's change notification makes
                // bindings pick up the whole list at once.
                RecentMatchesList = new ObservableCollection<MyRecentMatchesDto>(recentMatches);

                IsEmptyList = !RecentMatchesList.Any();

                // An empty result gets a white background and a non-empty one a different shade.
                BackgroundColor = IsEmptyList ? Color.FromHex("#FFFFFF") : Color.FromHex("#EFEFEF");
                IsDataLoaded = true;
            }
            catch (Exception ex)
            {
                // Exact type match: subclasses of UnauthorizedRequestException and every other
                // failure are shown as an error, leaving the previous list and IsDataLoaded unchanged.
                if (ex.GetType() == typeof(UnauthorizedRequestException))
                {
                    // Resolution in the constructor can yield null, so the service is looked up
                    // again before use.
                    if (this.storeService == null)
                    {
                        this.storeService = DependencyService.Get<ICredentialsService>();
                    }
                    // Credentials are deleted before the login page is shown, so a later load
                    // cannot reuse them.
                    this.storeService.DeleteCredentials();
                    await this.Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(ex.Message)));

                }
                else
                {
                    // The alert only dismisses; nothing here reloads the list when "Re-try" is
                    // pressed.
                    await Application.Current.MainPage.DisplayAlert("Error", "Unexpected Error, please try again", "Re-try");
                }
            }
            LoadMyRecentMatchesCommand.ChangeCanExecute();
        }

        #endregion
    }
}
