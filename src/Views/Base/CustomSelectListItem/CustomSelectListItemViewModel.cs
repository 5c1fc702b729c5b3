/*
 * Holds the bindable state of a selectable list page: the rows, an empty-list message, and an
 * optional bottom button with its text. It also holds identifiers for the chosen page, the
 * selected row and a ladder. Properties with explicit setters call OnPropertyChanged with their
 * own name, so bound views refresh. The auto-properties raise nothing. JoinLadder passes a ladder
 * and a partner id on to the shared App.ApiManager and awaits its response. VmCustomSelectListItem
 * models one row, whose selection state is announced to the view.
 */
using System.Collections.Generic; 
using System.Threading.Tasks; 
using DaltaFen.Code.Services; 
using DaltaFen.Models.ApiModels.Base; 
using DaltaFen.ViewModels; 
using DaltaFen.Views.JoinLadder.ViewModels; 
using Xamarin.Forms; 

namespace DaltaFen.Views.Base.CustomSelectListItem 
{ 
    public class CustomSelectListItemViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from the Xamarin.Forms DependencyService each time a view model is constructed.
        /// </summary>
        ICredentialsService storeService = DependencyService.Get<ICredentialsService>();

        public CustomSelectListItemViewModel() : base()
        {
        }


        #region STATE VARIABLES
        public bool _IsDataLoaded;

        public List<VmCustomSelectListItem> _customList;
        public string _EmptyListMessage;
        public bool _BottomButton;
        public string _ButtonText;
        #endregion
        #region PROPERTIES
        public bool IsDataLoaded
        {
            get { return _IsDataLoaded; }
            set
            {
                _IsDataLoaded = value;
                OnPropertyChanged("IsDataLoaded");
            }
        }
        public CustomSelectListItemEnum? SelectedCustomPage { get; set; }
        public List<VmCustomSelectListItem> CustomList
        {
            get { return _customList; }
            set
            {
                _customList = value;
                // Only assigning a new list notifies; adding to or removing from the current
                // List<T> raises no change, since List<T> is not observable.
                OnPropertyChanged("CustomList");
            }
        }

        /// <summary>
        /// Plain auto-property, like SelectedCustomPage, UniqueId, LadderId and LadderName: setting
        /// it raises no PropertyChanged, so bound views won't update.
        /// </summary>
        public int SelectedId
        {
            get;
            set;
        }

        public int? UniqueId
        {
            get;
            set;
        }

        public string EmptyListMessage
        {
            get { return _EmptyListMessage; }
            set
            {
                _EmptyListMessage = value;
                OnPropertyChanged("EmptyListMessage");
            }
        }

        public bool BottomButton
        {
            get { return _BottomButton; }
            set
            {
                _BottomButton = value;
                OnPropertyChanged("BottomButton");
            }
        }

        public string ButtonText
        {
            get { return _ButtonText; }
            set
            {
                _ButtonText = value;
                OnPropertyChanged("ButtonText");
            }
        }

        public int? LadderId
        {
            get;
            set;
        }

        public string LadderName { get; set; }

        public async Task<GenericApiModelV2<JoinLadderResponse>> JoinLadder(int? ladderId, int partnerId)
        {
            // ladderId.Value throws InvalidOperationException when ladderId is null, before any
            // API call is made.
            var result = App.ApiManager.JoinLadder(ladderId.Value, partnerId);
            return await result;
        }

        #endregion
    }

    //it is the view model of the selection
    public class VmCustomSelectListItem: BaseViewModel
    {
        public int Id
        {
            get;
            set;
        }

        public string Label
        {
            get;
            set;
        }

        /// <summary>
        /// Public backing property: assigning it directly skips the IsSelected notification, so a
        /// bound checkmark would stay stale.
        /// </summary>
        public bool _isSelected { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

    }
}
