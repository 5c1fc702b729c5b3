/*
 * Carries display text and visibility flags for the accept, issue, withdraw, report-score and
 * ineligibility parts of a row. The ids are nullable, so a missing team, opponent or challenge
 * differs from 0.
 */
using System.Collections.Generic;

namespace DaltaFen.Models.ApiModels.MyChallenges
{
    /// <summary>A rankings row and what the member may do with it.</summary>
    public class VmIssueChallenge
    {
        public int? LadderId { get; set; }
        public int? TeamId { get; set; }
        public int? TeamOpponentId { get; set; }
        public int? ChallengeId { get; set; }
        public string EligibilityFlag { get; set; }
        public string PlayerFullName { get; set; }
        public string TeamOpponentName { get; set; }
        /// <summary>
        /// The list is null when no list was sent, because nothing here creates one.
        /// </summary>
        public List<string> IneligibilityReasonList { get; set; }
        public bool CanMakeAdditionalChallenges { get; set; }
        public bool DisplayPoints { get; set; }
        public bool IsIndividualLadder { get; set; }
        public int CurrentChallengeCount { get; set; }
        /// <summary>
        /// Starts at 3 unless set. As a Grid row span it must stay at least 1.
        /// </summary>
        public int GridRowSpan { get; set; } = 3;
        /// <summary>Hex colour.</summary>
        public string CardBackgroundColor { get; set; }
        /// <summary>
        /// RankCircle and RankScore are numbers, and RankDisplay carries the text shown for the
        /// rank.
        /// </summary>
        public double RankCircle { get; set; }
        public double RankScore { get; set; }
        public string RankDisplay { get; set; }
        public string PlayerFullNameWithRankDisplay { get; set; }
        public string PlayerStreakDetails { get; set; }
        public bool DisplayFireIcon { get; set; }
        public string PointsValue { get; set; }
        public bool IsAcceptButtonVisible { get; set; }
        public bool IsIssueChallengeVisible { get; set; }
        public bool IsWithdrawChallengeVisible { get; set; }
        public bool IsIneligibilityReasonVisible { get; set; }
        public bool IsReportScoreVisible { get; set; }
    }
}
