/*
 * Loads the member's match proposals from the API and exposes them as a bindable list, along with
 * flags for an empty list, finished loading and page background colour. LoadCommand is built on
 * first read and runs ExecuteCommand, which fetches the proposals, wraps them in a new collection,
 * then sets IsEmptyList, BackgroundColor and IsDataLoaded in that order. An
 * UnauthorizedRequestException clears stored credentials and opens a modal login page, while any
 * other failure shows an alert. AcceptProposal hands a challenge and team id straight to the API.
 */
namespace DaltaFen.Views.MatchProposals
{
    #region Directives

    using MatchProposals.ViewModels;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Logins;
    using Code.Services;
    using System.Collections.Generic;
    using Code.Extensions;
    using DaltaFen.ViewModels;
    using Code.Exceptions;
    using Base;
    using Models.ApiModels.Base;

    #endregion

    public class MatchProposalsViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Fetched in the constructor, and fetched again in the unauthorized branch if it is still
        /// null there.
        /// </summary>
        private ICredentialsService storeService;
        public bool _IsDataLoaded;
        public Color _BackgroundColor;
        private ObservableCollection<MatchProposalsDto> _matchProposalsList;
        private Command _loadCommand;

        #endregion

        public MatchProposalsViewModel() : base(null)
        {
            this.storeService = DependencyService.Get<ICredentialsService>();
        }

        #region Properties

        public bool IsDataLoaded
        {
            get { return this._IsDataLoaded; }
            set
            {
                this._IsDataLoaded = value;
                OnPropertyChanged("IsDataLoaded");
            }
        }

        public Color BackgroundColor
        {
            get { return this._BackgroundColor; }
            set
            {
                this._BackgroundColor = value;
                OnPropertyChanged("BackgroundColor");
            }
        }

        public bool IsPoolRefresh { get; set; }

        public ObservableCollection<MatchProposalsDto> MatchProposalsList
        {
            get { return this._matchProposalsList; }
            set
            {
                this._matchProposalsList = value;
                OnPropertyChanged("MatchProposalsList");
            }
        }

        public Command LoadCommand
        {
            // Built once and cached, so every binding shares one instance; the lambda awaits
            // ExecuteCommand so its exceptions are caught inside it.
            get { return this._loadCommand ?? (this._loadCommand = new Command(async () => await ExecuteCommand())); }
        }

        #endregion

        #region Methods

        private async Task ExecuteCommand()
        {
            // Raises CanExecuteChanged so bound controls re-query the command; it is raised again
            // after the try/catch, so it fires whether the load succeeds or fails.
            this.LoadCommand.ChangeCanExecute();

            try
            {
                IList<MatchProposalsDto> MatchProposals = await App.ApiManager.GetMatchProposals();
                // A new collection replaces the old one, so the setter's change notification makes
                // bound lists rebind to it.
                this.MatchProposalsList = new ObservableCollection<MatchProposalsDto>(MatchProposals);
                // Must run before the colour is chosen, because the next line reads this flag.
                this.IsEmptyList = !this.MatchProposalsList.Any();

                // White when there are no proposals, otherwise a light grey.
                this.BackgroundColor = this.IsEmptyList ? Color.FromHex("#FFFFFF") : Color.FromHex("#EFEFEF");
                // Set last, so anything watching it sees the list and colour already updated.
                this.IsDataLoaded = true;
            }
            catch (Exception ex)
            {
                // Matches the exact type only, so a subclass falls through. Any other exception
                // leaves the current list and flags as they were, and is told to the member.
                if (ex.GetType() == typeof(UnauthorizedRequestException))
                {
                    if (this.storeService == null)
                        this.storeService = DependencyService.Get<ICredentialsService>();
                    this.storeService.DeleteCredentials();
                    // The exception's message goes to the login page, which is wrapped by the
                    // helper before being pushed modally.
                    await this.Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(ex.Message)));
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Unexpected Error, please try again", "Re-try");
                }
            }

            this.LoadCommand.ChangeCanExecute();
        }

        public async Task<GenericApiModel> AcceptProposal(int challengeId, int teamId)
        {
            // Returns the API result unchanged, with no error handling here, so callers must catch
            // failures.
            return await App.ApiManager.AcceptProposal(challengeId, teamId);
        }

        #endregion
    }
}
