/*
 * Holds one reported set's game scores and tie-breaker points for winner and loser. Switching the
 * tie-breaker-only flag raises a change notice and calls the static ReportScorePage.DisplaySets.
 */
using DaltaFen.ViewModels;

namespace DaltaFen.Views.MyChallenges.ReportScore.ViewModels
{
    public class VmReportScoreSet : BaseViewModel
    {
        private bool _setTieBreakerOnly;

        public bool SetTieBreakerOnly
        {
            get
            {
                return _setTieBreakerOnly;
            }
            set
            {
                // Only a real change notifies and calls DisplaySets, so assigning the current
                // value again does nothing.
                if (_setTieBreakerOnly != value)
                {
                    _setTieBreakerOnly = value;
                    OnPropertyChanged("SetTieBreakerOnly");
                    ReportScorePage.DisplaySets();
                }
            }
        }

        public int WinnerScore { get; set; }
        public int LoserScore { get; set; }
        public int WinnerTieBreaker { get; set; }
        public int LoserTieBreaker { get; set; }

        public VmReportScoreSet() : base(null)
        {
        }
    }
}
