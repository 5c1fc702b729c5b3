/*
 * Fetches the member's challenges through App.ApiManager and publishes them as a fresh collection,
 * along with empty-list, background and loaded flags. Accept, deny and withdraw calls pass
 * straight through to the same manager. The load runs inside LoadMyChallengesCommand, which is
 * created once on first use. On an UnauthorizedRequestException the stored login is removed and a
 * login page is pushed modally; any other exception is caught and leaves the previous list and
 * flags as they were.
 */
namespace DaltaFen.Views.MyChallenges
{
    #region Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Logins;
    using Code.Services;
    using DaltaFen.ViewModels;
    using Code.Exceptions;
    using Models.ApiModels.Base;
    using Models.ApiModels.MyChallenges;

    #endregion

    /// <summary>
    /// Loads the member's pending challenges and runs the actions on them.
    /// </summary>
    public class MyChallengesViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Fetched in the constructor, and fetched again before use in the unauthorized branch if
        /// it is null.
        /// </summary>
        private ICredentialsService storeService;
        public bool _IsDataLoaded;
        public Color _BackgroundColor;
        private ObservableCollection<MyChallengesDto> _challengesList;
        private Command _loadMyChallengesCommand;

        #endregion

        public MyChallengesViewModel() : base(null)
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

        public ObservableCollection<MyChallengesDto> ChallengesList
        {
            get { return this._challengesList; }
            set
            {
                this._challengesList = value;
                OnPropertyChanged("ChallengesList");
            }
        }

        public Command LoadMyChallengesCommand
        {
            // Made lazily and then reused, so the ChangeCanExecute calls reach the same command
            // the view is bound to. No can-execute test is given, so the command always reports
            // that it can run.
            get { return this._loadMyChallengesCommand ?? (this._loadMyChallengesCommand = new Command(async () => await ExecuteLoadMyChallengesCommand())); }
        }

        #endregion

        #region Methods

        private async Task ExecuteLoadMyChallengesCommand()
        {
            // Only raises CanExecuteChanged so the view re-queries the command; the answer stays
            // true.
            this.LoadMyChallengesCommand.ChangeCanExecute();

            try
            {
                IList<MyChallengesDto> challenges = await App.ApiManager.GetChallenges();
                // A new collection replaces the old one, so the view rebinds once instead of once
                // per item.
                this.ChallengesList = new ObservableCollection<MyChallengesDto>(challenges);
                this.IsEmptyList = !this.ChallengesList.Any();
                // White when there are no challenges, and light gray behind the cards otherwise.
                this.BackgroundColor = this.IsEmptyList ? Color.FromHex("#FFFFFF") : Color.FromHex("#EFEFEF");
                this.IsDataLoaded = true;
            }
            catch (Exception ex)
            {
                if (ex.GetType() == typeof(UnauthorizedRequestException))
                {
                    if (this.storeService == null)
                        this.storeService = DependencyService.Get<ICredentialsService>();
                    // Deleting the login first means DoCredentialsExist returns false from here
                    // on.
                    this.storeService.DeleteCredentials();
                    // The exception message goes to the login page. This needs Navigation to be
                    // set by the owner, because the constructor passes null.
                    await this.Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(ex.Message)));
                }
            }

            // Raised again after either a success or a handled failure, so the view re-queries the
            // command.
            this.LoadMyChallengesCommand.ChangeCanExecute();
        }

        /// <summary>
        /// These four return the server's envelope unchanged and do not touch ChallengesList. The
        /// list keeps its old state until LoadMyChallengesCommand runs again.
        /// </summary>
        public Task<GenericApiModel> AcceptChallenge(int challengeId) => App.ApiManager.AcceptChallenge(challengeId);

        public Task<GenericApiModel> DenyChallenge(int challengeId) => App.ApiManager.DenyChallenge(challengeId);

        public Task<GenericApiModel> WithdrawChallenge(int challengeId) => App.ApiManager.WithdrawChallenge(challengeId);

        public Task<GenericApiModel> WithdrawChallengeFromOpp(int challengeId) => App.ApiManager.WithdrawChallengeFromOpp(challengeId);

        #endregion
    }
}
