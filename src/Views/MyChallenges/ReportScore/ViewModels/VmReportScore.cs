/*
 * Carries the data for reporting a match score: the players the winner is picked from, display
 * names for both sides, the ladder's set rules and the number of sets played.
 */
using System.Collections.Generic;
using DaltaFen.Code.Constants;

namespace DaltaFen.Views.MyChallenges.ReportScore.ViewModels
{
    public class VmReportScore
    {
        public List<SelectListItem> PlayersList { get; set; }

        public string ChallengerDisplay { get; set; }
        public string OpponentDisplay { get; set; }

        public int WinnerId { get; set; }

        public int MaxSets { get; set; }
        public bool AllowOneSetMatches { get; set; }
        public int? MaximumIndividualWinsInSet { get; set; }
        public int WinningGameDifferential { get; set; }
        public int MinimumIndividualGamesToWinSet { get; set; }

        public int NumberOfSets { get; set; }
        public string LadderName { get; set; }

        /// <summary>
        /// PlayersList starts empty so callers can add items without a null check.
        /// </summary>
        public VmReportScore()
        {
            PlayersList = new List<SelectListItem>();
        }
    }
}
