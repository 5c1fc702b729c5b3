/*
 * Backs a payments list: running LoadCommand fetches all payments from App.ApiManager, then
 * publishes them through Data and sets IsEmptyList and IsDataLoaded for the view. An
 * UnauthorizedRequestException deletes the stored credentials and shows the login page modally;
 * any other failure shows an alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DaltaFen.Code;
using DaltaFen.Code.Exceptions;
using DaltaFen.Code.Services;
using DaltaFen.ViewModels;
using DaltaFen.Views.AllPayments.ViewModels;
using DaltaFen.Views.Logins;
using Xamarin.Forms;

namespace DaltaFen.Views.AllPayments
{
    public class AllPaymentsViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved in the constructor, and resolved again before use if the lookup returned null.
        /// </summary>
        private ICredentialsService storeService;        
        private Command _loadCommand;
        private bool _isDataLoaded;
        public AllPaymentsViewModel(): base(null)
        {
            storeService = DependencyService.Get<ICredentialsService>();            
        }

        /// <summary>
        /// Created once on first access, so every binding shares the same Command instance.
        /// </summary>
        public Command LoadCommand =>
            _loadCommand ?? (_loadCommand = new Command(ExecuteCommand));

        private async void ExecuteCommand()
        {
            // The Command has no canExecute predicate, so this only tells bound controls to
            // re-query; the command stays enabled during the load.
            LoadCommand.ChangeCanExecute();
            try
            {
                var data = await App.ApiManager.GetAllPayments();
                // The list view binds to Data, so the setter's change notification refreshes it.
                Data = data.Data;
                IsEmptyList = !Data.Any();
                IsDataLoaded = true;
            }
            catch (Exception ex)
            {
                // Exact type match, so subclasses are not handled here; any other failure is shown
                // as an error and leaves Data and IsDataLoaded unchanged.
                if (ex.GetType() == typeof(UnauthorizedRequestException))
                {
                    // DependencyService.Get returns null when no implementation is registered, so
                    // the lookup is retried here.
                    if (storeService == null)
                        storeService = DependencyService.Get<ICredentialsService>();
                    storeService.DeleteCredentials();
                    // The exception message is passed to the login page, which is wrapped in a
                    // navigation page and pushed modally.
                    await Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(ex.Message)));
                }
                else
                {
                    // The only button is the cancel button, so the alert just closes and the load
                    // is not run again.
                    await Application.Current.MainPage.DisplayAlert("Error", "Unexpected Error, please try again", "Re-try");
                }
            }
            LoadCommand.ChangeCanExecute();
        }

        private IList<TransactionDto> _data;
        public IList<TransactionDto> Data
        {
            get { return _data; }
            set
            {
                _data = value;
                OnPropertyChanged("Data");
            }
        }

        /// <summary>
        /// Set only after a successful load.
        /// </summary>
        public bool IsDataLoaded
        {
            get { return _isDataLoaded; }
            set
            {
                _isDataLoaded = value;
                OnPropertyChanged("IsDataLoaded");
            }
        }

    }
}
