/*
 * Holds the choices made while proposing a ladder match: the ladder, location, partner, opponents,
 * player list, date and time. Bound text fields, the location fields, Data and IsDataLoaded raise
 * OnPropertyChanged when set. The player ids, date, time and LadderId are plain auto-properties
 * and raise no notification. ProposeMatch only forwards a VmProposeMatch that the caller built to
 * App.ApiManager and hands back its result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DaltaFen.Code.Extensions;
using DaltaFen.Code.Services;
using DaltaFen.ViewModels;

namespace DaltaFen.Views.MyCurrentLadder.ProposeMatch
{
    public class ProposeMatchViewModel : BaseViewModel
    {
        ICredentialsService storeService;

        public ProposeMatchViewModel()
        {
            // The service is looked up once, when the view model is created, so a platform
            // implementation of ICredentialsService has to be registered by then.
            storeService = Xamarin.Forms.DependencyService.Get<ICredentialsService>();
            // The player list starts empty rather than null, so callers and bindings can add to it
            // or enumerate it without a null check.
            PlayerCustomList = new List<DaltaFen.Views.Base.CustomSelectListItem.VmCustomSelectListItem>();
        }

        public bool _IsDataLoaded;
        public bool IsDataLoaded
        {
            get { return _IsDataLoaded; }
            set
            {
                _IsDataLoaded = value;
                // The string passed must match the property name exactly, or bound views will not
                // refresh when the value changes.
                OnPropertyChanged("IsDataLoaded");
            }
        }


        public int LadderId { get; set; }

        public MyCurrentLadder.ViewModels.VmProposeMatch _Data;
        public MyCurrentLadder.ViewModels.VmProposeMatch Data
        {
            get
            {
                return _Data;
            }
            set
            {
                _Data = value;
                OnPropertyChanged("Data");
            }
        }

        string _locationName;
        public string LocationName
        {
            get
            {
                return _locationName;
            }
            set
            {
                _locationName = value;
                OnPropertyChanged("LocationName");
            }
        }

        int? _locationId;
        public int? LocationId
        {
            get
            {
                return _locationId;
            }
            set
            {
                _locationId = value;
                OnPropertyChanged("LocationId");
            }
        }


        string _PartnerName;
        public string PartnerName
        {
            get
            {
                return _PartnerName;
            }
            set
            {
                _PartnerName = value;
                OnPropertyChanged("PartnerName");
            }
        }

        string _OppName;
        public string OppName
        {
            get
            {
                return _OppName;
            }
            set
            {
                _OppName = value;
                OnPropertyChanged("OppName");
            }
        }

        string _OppPartnerName;
        public string OppPartnerName
        {
            get
            {
                return _OppPartnerName;
            }
            set
            {
                _OppPartnerName = value;
                OnPropertyChanged("OppPartnerName");
            }
        }


        /// <summary>
        /// The ids are set separately from the matching display names, and nothing here keeps the
        /// two in step.
        /// </summary>
        public int? PartnerId { get; set; }

        public int? OpponentId { get; set; }

        public int? OppPartnerId { get; set; }



        public List<DaltaFen.Views.Base.CustomSelectListItem.VmCustomSelectListItem> PlayerCustomList { get; set; }



        /// <summary>
        /// Date and time are held apart, and null means not chosen yet; nothing here merges them
        /// into the model.
        /// </summary>
        public DateTime? MatchDate { get; set; }
        public TimeSpan? MatchTime { get; set; }


        /// <summary>
        /// The method awaits the API call and returns its result unchanged, and it reads no
        /// property of this view model. Any exception from ApiManager reaches the caller.
        /// </summary>
        public async Task<Models.ApiModels.Base.GenericApiModel> ProposeMatch(MyCurrentLadder.ViewModels.VmProposeMatch model)
        {
            var rsSave = await App.ApiManager.ProposeMatch(model);
            return rsSave;
        }
    }
}
