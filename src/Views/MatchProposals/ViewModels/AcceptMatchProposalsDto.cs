/*
 * Describes one proposed match, with three slots (partner, opponent and opponent's partner), each
 * having a nullable id and a name. Its read-only properties turn each slot into a label and a
 * button flag for the view. A filled slot shows its name. An empty slot shows "ACCEPT SPOT" with
 * its button visible, but when ShowDetails is true it shows "OPEN" and hides the button.
 */
namespace DaltaFen.Views.MatchProposals.ViewModels
{
    public class AcceptMatchProposalsDto
    {
        public int ChallengeId { get; set; }

        public int TeamId { get; set; }

        /// <summary>
        /// Null means the slot is still unfilled. The same holds for OppId and OppPartnerId.
        /// </summary>
        public int? PartnerId { get; set; }

        public int? OppId { get; set; }

        public int? OppPartnerId { get; set; }

        public System.DateTime MatchDate { get; set; }

        public string LadderName { get; set; }

        public string OrganizerName { get; set; }

        public string PartnerName { get; set; }

        public string OppName { get; set; }

        public string OppPartnerName { get; set; }

        /// <summary>
        /// When true, empty slots show "OPEN" and their accept buttons are hidden.
        /// </summary>
        public bool ShowDetails { get; set; }

        public string MatchDateDisplay { get; set; }

        /// <summary>
        /// For example, PartnerId null and ShowDetails false gives true, while setting either one
        /// gives false.
        /// </summary>
        public bool IsPartnerButtonVisible
        {
            get
            {
                return !this.PartnerId.HasValue && !this.ShowDetails;
            }
        }

        public string PartnerNameDisplay
        {
            get
            {
                // The empty default is always overwritten, because the branches below cover every
                // case.
                string str = string.Empty;

                if (this.PartnerId.HasValue)
                {
                    // A filled slot shows its stored name even when ShowDetails is set.
                    str = this.PartnerName;
                }
                else
                {
                    if (this.ShowDetails)
                    {
                        str = "OPEN";
                    }
                    else
                    {
                        str = "ACCEPT SPOT";
                    }
                }

                return str;
            }
        }

        public bool IsOppButtonVisible
        {
            get
            {
                return !this.OppId.HasValue && !this.ShowDetails;
            }
        }

        public string OppNameDisplay
        {
            get
            {
                string str = string.Empty;

                if (this.OppId.HasValue)
                {
                    str = this.OppName;
                }
                else
                {
                    if (this.ShowDetails)
                    {
                        str = "OPEN";
                    }
                    else
                    {
                        str = "ACCEPT SPOT";
                    }
                }

                return str;
            }
        }

        /// <summary>
        /// Uses the same rule as the other button flags, applied to the opponent's partner slot.
        /// </summary>
        public bool IsOppPartnerVisible
        {
            get
            {
                return !this.OppPartnerId.HasValue && !this.ShowDetails;
            }
        }

        public string OppPartnerNameDisplay
        {
            get
            {
                string str = string.Empty;

                if (this.OppPartnerId.HasValue)
                {
                    str = this.OppPartnerName;
                }
                else
                {
                    if (this.ShowDetails)
                    {
                        str = "OPEN";
                    }
                    else
                    {
                        str = "ACCEPT SPOT";
                    }
                }

                return str;
            }
        }
    }
}
