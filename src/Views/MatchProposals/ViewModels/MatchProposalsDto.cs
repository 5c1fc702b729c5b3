/*
 * Holds one proposal row for the proposals list. It carries the ids needed to accept the proposal,
 * text fields for display, and visibility flags for the location and partner name.
 */
namespace DaltaFen.Views.MatchProposals.ViewModels
{
    #region Directives

    using Code.Extensions;

    #endregion

    public class MatchProposalsDto
    {
        public int ChallengeId { get; set; }

        public int TeamId { get; set; }

        public string Challenger { get; set; }

        public string Ladder { get; set; }

        public string ProposalDateTime { get; set; }

        public bool IsIndividualLadder { get; set; }

        public string Location { get; set; }

        public bool IsLocationVisible
        {
            get
            {
                // Uses the IsEmpty extension from Code.Extensions to hide the location when there
                // is none.
                return !this.Location.IsEmpty();
            }
        }
        public int OpenSlots { get; set; }

        /// <summary>
        /// Shown by default unless it is set to false.
        /// </summary>
        public bool IsPartnerNameVisible { get; set; } = true;
    }
}
