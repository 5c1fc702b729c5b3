/*
 * View model for the issue-challenge screen: it loads the challenge options for one ladder and
 * derives display state for binding, such as the empty-list flag, background colour and
 * challenge-limit message. LadderId must be set before LoadIssueChallengeListCommand runs, because
 * the API call reads it. Limit flags and counts are taken from the first returned item only. An
 * unauthorized response clears stored credentials and opens a login page modally; any other
 * failure shows an alert. The issue, withdraw and accept methods forward to App.ApiManager and
 * return its result unchanged.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Net.Http;
using System.Collections.ObjectModel;
using DaltaFen.ViewModels;
using DaltaFen.Code.Services;
using System.Linq;
using DaltaFen.Code.Exceptions;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Models.ApiModels.MyChallenges;
using DaltaFen.Views.Logins;

namespace DaltaFen.Views.MyCurrentLadder.IssueChallenge
{
    public class IssueChallengeViewModel : BaseViewModel
	{
        /// <summary>
        /// Fetched as a global instance; used only to clear saved credentials when the API rejects
        /// the session.
        /// </summary>
        ICredentialsService storeService;

        public IssueChallengeViewModel()
        {
            storeService = DependencyService.Get<ICredentialsService>(DependencyFetchTarget.GlobalInstance);
        }

        public bool _IsDataLoaded;
        public bool IsDataLoaded
        {
            get { return _IsDataLoaded; }
            set { _IsDataLoaded = value; OnPropertyChanged("IsDataLoaded"); }
        }

        public bool _CannotMakeAdditionalChallenges;
        public bool CannotMakeAdditionalChallenges
        {
            get { return _CannotMakeAdditionalChallenges; }
            set { _CannotMakeAdditionalChallenges = value; OnPropertyChanged("CannotMakeAdditionalChallenges"); }
        }

        public int _CurrentChallengeCount;
        public int CurrentChallengeCount
        {
            get { return _CurrentChallengeCount; }
            set { _CurrentChallengeCount = value; OnPropertyChanged("CurrentChallengeCount"); }
        }

        public string _AdditionalMessage;
        public string AdditionalMessage
        {
            get { return _AdditionalMessage; }
            set { _AdditionalMessage = value; OnPropertyChanged("AdditionalMessage"); }
        }

        public Color _BackgroundColor;
        public Color BackgroundColor
        {
            get { return _BackgroundColor; }
            set { _BackgroundColor = value; OnPropertyChanged("BackgroundColor"); }
        }

        private ObservableCollection<VmIssueChallenge> _issueChallengeList;
        public ObservableCollection<VmIssueChallenge> IssueChallengeList
        {
            get { return _issueChallengeList; }
            set { _issueChallengeList = value; OnPropertyChanged("IssueChallengeList"); }
        }

        public int LadderId { get; set; }

        public bool IsPoolRefresh { get; set; }

        private Command _loadIssueChallengeListCommand;
        public Command LoadIssueChallengeListCommand
        {
            get
            {
                // Created on first access and cached, so bindings and the ChangeCanExecute calls
                // below all act on the same command object.
                return _loadIssueChallengeListCommand
                ?? (_loadIssueChallengeListCommand = new Command(ExecuteLoadEventsCommand));
            }
        }

        /// <summary>
        /// Runs as a Command callback, so it is async void; every exception must be caught here,
        /// because none can reach a caller.
        /// </summary>
        async void ExecuteLoadEventsCommand()
        {
            try
            {
                // Raised before and after loading so bound controls re-query the command; the
                // closing call runs after success and after either handled failure.
                LoadIssueChallengeListCommand.ChangeCanExecute();

                var issueChallengeList = await App.ApiManager.GetIssueChallengeList(LadderId);

                // A new collection is assigned, not filled in place, so the setter raises one
                // property change and the view rebinds the whole list.
                IssueChallengeList = new ObservableCollection<VmIssueChallenge>(issueChallengeList);

                IsEmptyList = !IssueChallengeList.Any();

                BackgroundColor = IsEmptyList ? Color.FromHex("#FFFFFF") : Color.FromHex("#EFEFEF");

                // Read from the first item only; an empty list gives false. Example:
                // CanMakeAdditionalChallenges, DisplayPoints and IsIndividualLadder all false
                // gives true, while any one of them true gives false.
                CannotMakeAdditionalChallenges = issueChallengeList.Any() ?
                    !issueChallengeList.FirstOrDefault().CanMakeAdditionalChallenges &&
                    !issueChallengeList.FirstOrDefault().DisplayPoints &&
                    !issueChallengeList.FirstOrDefault().IsIndividualLadder :
                    false;

                CurrentChallengeCount = issueChallengeList.Any() ? issueChallengeList.FirstOrDefault().CurrentChallengeCount : 0;

                // Example: flag true with a count of 2 yields a two-line message quoting 2;
                // otherwise the empty string leaves a bound label blank.
                AdditionalMessage = CannotMakeAdditionalChallenges ? $"You currently have {CurrentChallengeCount} pending challenge(s) pending.{System.Environment.NewLine}Future Challenges disabled until score(s) are reported." : string.Empty;

                // Set only on success, so after a failure it keeps its previous value.
                IsDataLoaded = true;
            }
            catch (UnauthorizedRequestException ex)
            {
                if (storeService == null)
                {
                    storeService = DependencyService.Get<ICredentialsService>(DependencyFetchTarget.GlobalInstance);
                }

                // Credentials are cleared before the login page opens; the exception message is
                // passed to that page.
                storeService.DeleteCredentials();

                await Navigation.PushModalAsync(DaltaFen.Helpers.NavigationPageHelper.Create(new LoginPage(ex.Message)));
            }
            catch (Exception)
            {
                // Only dismisses the alert; nothing here reloads the list afterwards.
                await Application.Current.MainPage.DisplayAlert("Error", "Unexpected Error, please try again", "Re-try");
            }

            LoadIssueChallengeListCommand.ChangeCanExecute();
        }

        /// <summary>
        /// No exception handling here; API failures propagate to the caller.
        /// </summary>
        public async Task<GenericApiModel> IssueChallengeWithOpp(int ladderId, int challengeTeamId, int challengeTeamOpponentId, string challengeEligibilityFlag)
        {
            var loginResult = await App.ApiManager.IssueChallengeWithOpp(ladderId, challengeTeamId, challengeTeamOpponentId, challengeEligibilityFlag);

            return loginResult;
        }

        public async Task<GenericApiModel> WithdrawChallenge(int challengeId)
        {
            var loginResult = await App.ApiManager.WithdrawChallenge(challengeId);

            return loginResult;
        }

        public async Task<GenericApiModel> AcceptChallenge(int challengeId)
        {
            var loginResult = await App.ApiManager.AcceptChallenge(challengeId);

            return loginResult;
        }
    }
}
