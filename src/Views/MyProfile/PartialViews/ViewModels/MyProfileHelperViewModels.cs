/*
 * Defines a selectable list item that raises a change notification when its selection flag is set,
 * and a helper view model that holds two observable lists of such items.
 */
using System.Net.Http;
using DaltaFen.ViewModels;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using DaltaFen.Views.Base;
using Rg.Plugins.Popup.Services;
using NodaTime;
using NodaTime.TimeZones;
using System.Diagnostics.CodeAnalysis;

namespace DaltaFen.Views.MyProfile.PartialViews.ViewModels
{
    public class BaseSelectListItemViewModel : BaseViewModel
    {
        /// <summary>
        /// Writing this public field directly changes the selection without raising the IsSelected
        /// notification, so bound views would not update.
        /// </summary>
        public bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                // Raised on every assignment, even when the value is unchanged.
                OnPropertyChanged("IsSelected");
            }
        }

        public string Id
        {
            get; set;
        }

        public string Name
        {
            get; set;
        }

        public BaseSelectListItemViewModel() : base(null)
        {

        }
    }

    public class MyProfileHelperViewModel : BaseViewModel
    {
        public ObservableCollection<BaseSelectListItemViewModel> USTAList
        {
            get;
            set;
        }
            
        public ObservableCollection<BaseSelectListItemViewModel> TimeZoneList
        {
            get;
            set;
        }

        public MyProfileHelperViewModel() : base(null)
        {
            // Both lists are created empty here, so they are non-null right after construction.
            this.USTAList = new ObservableCollection<BaseSelectListItemViewModel>();
            this.TimeZoneList = new ObservableCollection<BaseSelectListItemViewModel>();
        }
    }
}
