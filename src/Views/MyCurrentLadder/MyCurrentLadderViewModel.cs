/*
 * Loads the current ladders from App.ApiManager.GetCurrentLadders and exposes them as a bindable
 * list for the page. The lazily created LoadMyCurrentLadderCommand runs ExecuteLoadEventsCommand.
 * On success, that method replaces CurrentLadderList and sets IsDataLoaded, and both setters raise
 * change notifications. If the call throws UnauthorizedRequestException, the stored credentials
 * are deleted and a login page is pushed modally with the exception message. Any other failure
 * shows an alert.
 */
using System;
using System.Collections.ObjectModel;
using Rg.Plugins.Popup.Extensions;
using DaltaFen.Code.Constants;
using DaltaFen.Code.Exceptions;
using DaltaFen.Code.Services;
using DaltaFen.Models.ApiModels.MyCurrentLadderModels;
using DaltaFen.Resx;
using DaltaFen.ViewModels;
using DaltaFen.Views.Logins;
using DaltaFen.Views.MyCurrentLadder.ViewModels;
using Xamarin.Forms;

namespace DaltaFen.Views.MyCurrentLadder
{
    public class MyCurrentLadderViewModel : BaseViewModel
    {
        #region Variables

        /// <summary>
        /// Resolved in the constructor and resolved again in the catch block if it is still null,
        /// so the credential deletion always has a service to call.
        /// </summary>
        private ICredentialsService storeService;
        /// <summary>
        /// Public field: writing it directly skips the IsDataLoaded change notification, so
        /// bindings only see changes made through the property.
        /// </summary>
        public bool _IsDataLoaded;

        #region Model Binded Variables

        private ObservableCollection<VmCurrentLadder> _currentLadderList;

        #endregion

        private Command _loadMyCurrentLadderCommand;

        #endregion

        #region Constructors

        public MyCurrentLadderViewModel() : base(null)
        {
            storeService = DependencyService.Get<ICredentialsService>();
        }

        #endregion

        #region Properties

        public bool IsDataLoaded
        {
            get => _IsDataLoaded;
            set
            {
                _IsDataLoaded = value;
                OnPropertyChanged("IsDataLoaded");
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, so bound views are not told when it
        /// changes.
        /// </summary>
        public bool IsPoolRefresh { get; set; }

        #region Model Bindings

        public ObservableCollection<VmCurrentLadder> CurrentLadderList
        {
            get => _currentLadderList;
            set
            {
                _currentLadderList = value;
                OnPropertyChanged("CurrentLadderList");
            }
        }

        #endregion

        #endregion

        #region Commands

        public Command LoadMyCurrentLadderCommand
        {
            // Created once and cached, so the ChangeCanExecute calls in the load method reach the
            // same instance the view bound to.
            get => _loadMyCurrentLadderCommand ?? (_loadMyCurrentLadderCommand = new Command(ExecuteLoadEventsCommand));
        }

        /// <summary>
        /// async void, so callers cannot await this load or catch from it. Any failure other than
        /// an expired session is shown as an error, leaving the previous list and IsDataLoaded unchanged.
        /// </summary>
        async void ExecuteLoadEventsCommand()
        {
            // Raises CanExecuteChanged. The Command was built without a canExecute predicate, so
            // it stays executable during the load.
            LoadMyCurrentLadderCommand.ChangeCanExecute();
            try
            {
                // The setter swaps in a whole new collection instance, so the view rebinds the
                // list rather than receiving item-by-item changes.
                CurrentLadderList = new ObservableCollection<VmCurrentLadder>(
                    await App.ApiManager.GetCurrentLadders());

                IsDataLoaded = true;
            }
            catch (Exception ex)
            {
                // Exact type match: a subclass of UnauthorizedRequestException takes the error
                // path instead.
                if (ex.GetType() == typeof(UnauthorizedRequestException))
                {
                    if (storeService == null)
                        storeService = DependencyService.Get<ICredentialsService>();

                    // Credentials are removed before the login page appears, so the next sign-in
                    // starts with no saved credentials.
                    storeService.DeleteCredentials();
                    await Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(ex.Message)));
                }
                else
                {
                    // The "Re-try" button only dismisses the alert; nothing here starts the load
                    // again.
                    await Application.Current.MainPage.DisplayAlert("Error", "Unexpected Error, please try again", "Re-try");
                }
            }
            LoadMyCurrentLadderCommand.ChangeCanExecute();
        }

        #endregion
    }
}
