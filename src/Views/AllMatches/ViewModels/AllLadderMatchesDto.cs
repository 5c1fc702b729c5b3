/*
 * Holds one ladder match's data and derives display strings from it: rank-and-name labels for both
 * sides and a cleaned-up score.
 */
using System;
using System.Collections.Generic;
using DaltaFen.Code.Extensions;

namespace DaltaFen.Views.AllMatches.ViewModels
{
    public class AllLadderMatchesDto
    {
        public string DatePlayedDisplay { get; set; }
        public string LadderName { get; set; }
        public string LadderStyle { get; set; }
        public int Rank { get; set; }
        public int OppRank { get; set; }
        public int? TeamId { get; set; }
        public string TeamName { get; set; }
        public int? TeamOpponentId { get; set; }
        public string TeamOpponentName { get; set; }
        public string Result { get; set; }
        /// <summary>
        /// Strips all spaces and then puts one after each comma, e.g. "6-3 ,6- 4" becomes "6-3,6-4"
        /// and then "6-3, 6-4"; null or empty gives empty.
        /// </summary>
        public string ResultDisplay => string.IsNullOrEmpty(Result) ? string.Empty : Result.Replace(" ", "").Replace(",", ", ");
        public int ActivityBasedLadderRanking { get; set; }
        /// <summary>
        /// Rank 2, TeamName "A", OppRank 5, TeamOpponentName "B" gives "#2 A def. #5 B"; a name
        /// IsEmptyString rejects is passed as null, which String.Format prints as nothing, leaving
        /// a double space.
        /// </summary>
        public string Match => string.Format("#{0} {1} def.", Rank, !TeamName.IsEmptyString() ? TeamName : null) + string.Format(" #{0} {1}", OppRank, !TeamOpponentName.IsEmptyString() ? TeamOpponentName : null);
        public virtual bool IsTraditional => LadderStyle == "Traditional";

        #region Doubles/Individual Doubles

        #region Required
        public string WinnerTeamName { get; set; }
        public string WinnerTeamPartnerName { get; set; }
        public string LoserTeamName { get; set; }
        public string LoserTeamPartnerName { get; set; }
        public int? WinnerTeamRank { get; set; }
        public int? WinnerTeamPartnerRank { get; set; }
        public int? LoserTeamRank { get; set; }
        public int? LoserTeamPartnerRank { get; set; }
        #endregion

        public bool IsIndividualDouble { get; set; }
        public bool IsWinnerPlayerVisible => !IsIndividualDouble;
        /// <summary>
        /// For individual doubles, missing ranks print as 0, e.g. ranks 3 and null give "#3 X / #0
        /// Y"; otherwise it repeats the winner half of Match.
        /// </summary>
        public string WinnerTeamDisplay => IsIndividualDouble ? String.Format("#{0} {1} / #{2} {3}", WinnerTeamRank.GetValueOrDefault(), WinnerTeamName, WinnerTeamPartnerRank.GetValueOrDefault(), WinnerTeamPartnerName) : String.Format("#{0} {1}", Rank, !TeamName.IsEmptyString() ? TeamName : null);
        public string LoserTeamDisplay => IsIndividualDouble ? String.Format("#{0} {1} / #{2} {3}", LoserTeamRank.GetValueOrDefault(), LoserTeamName, LoserTeamPartnerRank.GetValueOrDefault(), LoserTeamPartnerName) : String.Format("#{0} {1}", OppRank, !TeamOpponentName.IsEmptyString() ? TeamOpponentName : null);

        #endregion
    }
}
