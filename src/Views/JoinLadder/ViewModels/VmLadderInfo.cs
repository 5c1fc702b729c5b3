/*
 * Holds one ladder row from the join list, plus the state of the payment and partner forms. Only
 * properties with a backing field raise PropertyChanged. Auto-properties such as Name,
 * JoiningFeeAmount or IsPaymentRequired do not update bound views when they change after binding.
 * JoinLadderPage reads Id, Name, IsPaymentRequired, LadderTypeId and Players to decide how a join
 * proceeds.
 */
using System.Collections.Generic;
using DaltaFen.Code.Constants;
using DaltaFen.ViewModels;
using DaltaFen.Code.Extensions;

namespace DaltaFen.Views.JoinLadder.ViewModels
{
    public class VmLadderInfo : BaseViewModel
    {
        /// <summary>
        /// Used as the ladder id for the join call, the rules page, the partner picker and the
        /// details page.
        /// </summary>
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsJoined { get; set; }
        public string LadderStyle { get; set; }
        /// <summary>
        /// JoinLadderPage sends the values 2, 4, 5 and 7 to partner selection when no payment is
        /// required.
        /// </summary>
        public int LadderTypeId { get; set; }
        public int? PaymentProfileId { get; set; }
        public double JoiningFeeAmount { get; set; }
        public string JoiningFeeAmountWithLabelDisplay
        {
            get
            {
                // Computed on each read and never raised by PropertyChanged. If DisplayCost
                // returns null, the concatenation yields just "Fee: ".
                return "Fee: " + MobileExtensions.DisplayCost(JoiningFeeAmount);
            }
        }

        public string JoiningFeeAmountDisplay
        {
            get
            {
                // The null check means a null from DisplayCost gives an empty string, not a null
                // binding.
                return MobileExtensions.DisplayCost(JoiningFeeAmount) ?? "";
            }
        }

        private bool _isPlayerHasAnyPaymentProfiles;
        public bool IsPlayerHasAnyPaymentProfiles
        {
            get { return _isPlayerHasAnyPaymentProfiles; }
            set
            {
                _isPlayerHasAnyPaymentProfiles = value;
                OnPropertyChanged(nameof(IsPlayerHasAnyPaymentProfiles));
            }
        }
        /// <summary>
        /// When true, Join opens the payment page whatever the ladder type.
        /// </summary>
        public bool IsPaymentRequired { get; set; }
        /// <summary>
        /// Each item's Value must convert to an int, because JoinLadderPage turns it into the
        /// picker's Id. Text becomes the label.
        /// </summary>
        public IList<SelectListItem> Players { get; set; }
        public VmPlayerPaymentProfile PlayerPaymentProfile { get; set; }
        public IList<SelectListItem> PlayerPaymentProfileSelectListItems { get; set; }

        public int? PartnerId { get; set; }

        private string _paymentProfileDisplay;
        public string PaymentProfileDisplay
        {
            get { return _paymentProfileDisplay; }
            set
            {
                _paymentProfileDisplay = value;
                OnPropertyChanged(nameof(PaymentProfileDisplay));
            }
        }

        private bool _isCardContentVisible;
        public bool IsCardContentVisible
        {
            get { return _isCardContentVisible; }
            set
            {
                _isCardContentVisible = value;
                OnPropertyChanged(nameof(IsCardContentVisible));
            }
        }

        private bool _saveForFuture;
        public bool SaveForFuture
        {
            get { return _saveForFuture; }
            set
            {
                _saveForFuture = value;
                OnPropertyChanged(nameof(SaveForFuture));
            }
        }

        private bool _isMultiTeamLeague;
        public bool IsMultiTeamLeague
        {
            get { return _isMultiTeamLeague; }
            set
            {
                _isMultiTeamLeague = value;
                OnPropertyChanged(nameof(IsMultiTeamLeague));
            }
        }

        private string _partnerDisplay;
        public string PartnerDisplay
        {
            get { return _partnerDisplay; }
            set
            {
                _partnerDisplay = value;
                OnPropertyChanged(nameof(PartnerDisplay));
            }
        }

        public string ClubPublishableKey { get; set; }

        /// <summary>
        /// Both lists start empty, not null, so code that reads them before any data is set, such
        /// as the Players Select, does not throw.
        /// </summary>
        public VmLadderInfo()
        {
            this.Players = new List<SelectListItem>();
            this.PlayerPaymentProfileSelectListItems = new List<SelectListItem>();
        }

    }
}
