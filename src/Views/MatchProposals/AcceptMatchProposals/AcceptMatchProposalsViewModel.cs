/*
 * Loads and exposes the data for accepting a match proposal. ChallengeId must be set before
 * LoadCommand runs. The command fetches the proposal data from App.ApiManager, then copies its
 * three visibility flags into bound properties and marks the data as loaded. An unauthorized
 * response deletes the stored credentials and shows the login page modally. Any other error shows
 * a generic alert. Accepting a spot is a direct pass-through to the API.
 */
using System;
using System.Threading.Tasks;
using DaltaFen.Code.Exceptions;
using DaltaFen.Code.Services;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Views.Logins;
using DaltaFen.Views.MatchProposals.ViewModels;
using DaltaFen.ViewModels;
using Xamarin.Forms;

namespace DaltaFen.Views.MatchProposals.AcceptMatchProposals
{
    public class AcceptMatchProposalsViewModel : BaseViewModel
    {
        #region Service Access

        private ICredentialsService storeService;

        #endregion

        #region Fields

        /// <summary>
        /// Backing fields for the bound properties. They are public, but writing them directly
        /// skips the PropertyChanged notification that the property setters raise.
        /// </summary>
        public bool _IsDataLoaded;
        public int _ChallengeId;

        public bool _IsOppPartnerVisible;
        public bool _IsPartnerButtonVisible;

        public bool _IsOppButtonVisible;

        public AcceptMatchProposalsDto _Data;
        #endregion

        #region Bound Properties

        public bool IsDataLoaded
        {
            get { return _IsDataLoaded; }
            set
            {
                _IsDataLoaded = value;
                OnPropertyChanged();
            }
        }

        public int ChallengeId
        {
            get { return _ChallengeId; }
            set
            {
                _ChallengeId = value;
                OnPropertyChanged();
            }
        }

        public bool IsOppPartnerVisible
        {
            get { return _IsOppPartnerVisible; }
            set
            {
                _IsOppPartnerVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsPartnerButtonVisible
        {
            get { return _IsPartnerButtonVisible; }
            set
            {
                _IsPartnerButtonVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsOppButtonVisible
        {
            get { return _IsOppButtonVisible; }
            set
            {
                _IsOppButtonVisible = value;
                OnPropertyChanged();
            }
        }

        public AcceptMatchProposalsDto Data
        {
            get { return _Data; }
            set
            {
                _Data = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Commands

        Command _loadCommand;

        public Command LoadCommand
        {
            // Created lazily on first access with no canExecute predicate, so the command always
            // reports itself executable.
            get { return _loadCommand ?? (_loadCommand = new Command(ExecuteCommand)); }
        }
        #endregion

        #region Command implementations

        async void ExecuteCommand()
        {
            // Raises CanExecuteChanged before and after the load. With no predicate, the command
            // stays enabled throughout.
            LoadCommand.ChangeCanExecute();
            try
            {
                // Uses the current ChallengeId, so if it is still the default 0, that value is
                // what gets requested.
                var data = await App.ApiManager.GetAcceptMatchProposals(ChallengeId);
                Data = data;
                // The flags are copied from Data into separate properties, so later changes to
                // Data's object do not update them unless the load runs again.
                IsPartnerButtonVisible = Data.IsPartnerButtonVisible;
                IsOppButtonVisible = Data.IsOppButtonVisible;
                IsOppPartnerVisible = Data.IsOppPartnerVisible;
                IsDataLoaded = true;
            }
            catch (Exception e)
            {
                // Exact type match: subclasses are not handled here. Every other exception is
                // shown as an error, leaving IsDataLoaded unchanged.
                if (e.GetType() == typeof(UnauthorizedRequestException))
                {
                    // Resolved again here only if the constructor's lookup left it null.
                    if (storeService == null) storeService = DependencyService.Get<ICredentialsService>();

                    storeService.DeleteCredentials();

                    // The exception message is passed to the new LoginPage, wrapped in a
                    // navigation page and pushed modally over the current screen.
                    await Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(e.Message)));
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Unexpected Error, please try again", "Re-try");
                }
            }
            LoadCommand.ChangeCanExecute();
        }
        #endregion


        #region Methods

        /// <summary>
        /// No error handling here. Any exception from the API call reaches the caller.
        /// </summary>
        public async Task<GenericApiModel> AcceptMatchProposal(int challengeId, int spot)
        {
            return await App.ApiManager.AcceptMatchProposal(challengeId, spot);
        }

        #endregion


        #region Initializers

        public AcceptMatchProposalsViewModel() : base(null)
        {
            storeService = DependencyService.Get<ICredentialsService>();
        }
        #endregion

    }
}
