/*
 * Holds the state of the score-report page: the challenge and ladder ids, the ladder rules and
 * names in Data, the chosen winner and match status, the sets entered, and option lists for
 * pickers. Most setters raise PropertyChanged by name so bindings refresh. The submit handler
 * reads these values and calls SubmitScorecard, which forwards to App.ApiManager.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DaltaFen.Code.Services;
using DaltaFen.Models.ApiModels.Base;
using DaltaFen.Views.Base.CustomSelectListItem;
using DaltaFen.Views.MyChallenges.ReportScore.ViewModels;
using Xamarin.Forms;

namespace DaltaFen.Views.MyChallenges.ReportScore
{
    public class ReportScoreViewModel : DaltaFen.ViewModels.BaseViewModel
    {
        private ICredentialsService storeService;

        public ReportScoreViewModel()
        {
            // Every list starts empty rather than null, so page code can iterate Sets or bind the
            // lists before data arrives.
            storeService = DependencyService.Get<ICredentialsService>();
            Sets = new List<VmReportScoreSet>();
            CustomList = new List<VmCustomSelectListItem>();
            ScoreList = new List<VmCustomSelectListItem>();
            TieBreakList = new List<VmCustomSelectListItem>();
            MatchStatusList = new List<VmCustomSelectListItem>();
        }

        /// <summary>
        /// These two flags and SecondLoad are plain auto-properties, so changing them raises no
        /// PropertyChanged and bindings will not update.
        /// </summary>
        public bool IsWinnerLoaded { get; set; }
        public bool IsNumberOfSetsLoaded { get; set; }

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

        public int ChallengeId { get; set; }

        public VmReportScore _data;
        public VmReportScore Data
        {
            get => _data;
            set
            {
                _data = value;
                OnPropertyChanged("Data");
            }
        }

        public int? _winnerId;
        /// <summary>
        /// A null WinnerId blocks submission, and the submit handler reads .Value once it is set.
        /// </summary>
        public int? WinnerId
        {
            get => _winnerId;
            set
            {
                _winnerId = value;  
                OnPropertyChanged("WinnerId");
            }
        }

        public int? _setsToAdd;
        public int? SetsToAdd
        {
            get => _setsToAdd;
            set
            {
                _setsToAdd = value;
                OnPropertyChanged("SetsToAdd");
            }
        }
        
        public string _winnerName;
        public string WinnerName
        {
            get => _winnerName;
            set
            {
                _winnerName = value;
                OnPropertyChanged("WinnerName");
            }
        }

        public int? _matchStatusId;
        /// <summary>
        /// Compared against 0 to 4 on submit: 0 turns on score validation and each value picks an
        /// outcome name.
        /// </summary>
        public int? MatchStatusId
        {
            get => _matchStatusId;
            set
            {
                _matchStatusId = value;
                OnPropertyChanged("MatchStatusId");
            }
        }

        public string _matchStatus;

        public string MatchStatus
        {
            get => _matchStatus;
            set
            {
                _matchStatus = value;
                OnPropertyChanged("MatchStatus");
            }
        }

        public bool _displayTieBreakLabel;
        public bool DisplayTieBreakLabel
        {
            get => _displayTieBreakLabel;
            set
            {
                _displayTieBreakLabel = value;
                OnPropertyChanged("DisplayTieBreakLabel");
            }
        }        

        /// <summary>
        /// The order of this list sets the order of sets in the submitted score string.
        /// </summary>
        public List<VmReportScoreSet> Sets { get; set; }

        public List<VmCustomSelectListItem> CustomList { get; set; }

        public List<VmCustomSelectListItem> ScoreList { get; set; }

        public List<VmCustomSelectListItem> TieBreakList { get; set; }

        public List<VmCustomSelectListItem> MatchStatusList { get; set; }

        public bool SecondLoad { get; set; }

        /// <summary>
        /// Returns the API result unchanged. The caller treats null as an unexpected error and
        /// otherwise checks IsSuccessStatusCode and Message.
        /// </summary>
        public async Task<GenericApiModel> SubmitScorecard(int challengeId, string score, string matchOutcome, int winnerId)
        {
            var postScore = await App.ApiManager.SubmitScorecard(challengeId, score, matchOutcome, winnerId);

            return postScore;
        }
    }
}
