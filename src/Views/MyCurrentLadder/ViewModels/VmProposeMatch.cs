/*
 * Holds the form state for proposing a match: a location (picked by id and name, or typed as
 * PreferredLocation), an optional date and time, the players involved, and the option lists that
 * feed the pickers. The constructor starts CustomList, LocationsSelectListItem and Players as
 * empty lists, so they are not null before being filled. Only IsLocationVisible and
 * IsOrLabelVisible raise change notifications. The other properties are plain auto-properties
 * whose changes bindings are not told about.
 */
using System;
using System.Collections.Generic;
using DaltaFen.Code.Constants;
using DaltaFen.ViewModels;
using DaltaFen.Views.Base.CustomSelectListItem;

namespace DaltaFen.Views.MyCurrentLadder.ViewModels
{
    public class VmProposeMatch : BaseViewModel
    {
        #region Constructors

        public VmProposeMatch() : base(null)
        {
            CustomList = new List<VmCustomSelectListItem>();
            LocationsSelectListItem = new List<SelectListItem>();
            Players = new List<SelectListItem>();
        }

        #endregion

        #region Properties

        /* Backing Fields */
        private bool _isLocationVisible;
        /// <summary>
        /// Backing fields for the two notifying properties below. Change them through those
        /// properties so bound views update.
        /// </summary>
        private bool _isOrLabelVisible;

        /* Public Properties*/
        public int? Location { get; set; }
        public string LocationName { get; set; }
        /// <summary>
        /// Nullable, so null means no date has been chosen yet. MatchTime works the same way.
        /// </summary>
        public DateTime? MatchDate { get; set; }
        /// <summary>
        /// Free-text location kept apart from the picked Location id and LocationName.
        /// </summary>
        public string PreferredLocation { get; set; }
        public bool ShowMyEmail { get; set; }
        public TimeSpan? MatchTime { get; set; }
        public int TeamId { get; set; }
        public bool AllowPreferredLocation { get; set; }
        public bool IsIndividualLadder { get; set; }
        public List<VmCustomSelectListItem> CustomList { get; set; }
        public List<SelectListItem> LocationsSelectListItem { get; set; }
        public List<SelectListItem> Players { get; set; }
        /// <summary>
        /// Null means no player has been picked for that role. Each id is paired with the matching
        /// name property below.
        /// </summary>
        public int? PartnerId { get; set; }
        public int? OpponentId { get; set; }
        public int? OppPartnerId { get; set; }
        public string PartnerName { get; set; }
        public string OppName { get; set; }
        public string OppPartnerName { get; set; }
        /// <summary>
        /// Raises a change notification on every set, even when the value is unchanged.
        /// </summary>
        public bool IsLocationVisible
        {
            get => _isLocationVisible;
            set
            {
                _isLocationVisible = value;
                OnPropertyChanged("IsLocationVisible");
            }
        }

        public bool IsOrLabelVisible
        {
            get => _isOrLabelVisible;
            set
            {
                _isOrLabelVisible = value;
                OnPropertyChanged("IsOrLabelVisible");
            }
        }

        #endregion
    }
}
