/*
 * Base for view models: title, busy and empty-list values that announce their changes, plus an
 * optional navigation handle. Navigation is marked JsonIgnore, so serializing a view model skips
 * it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace DaltaFen.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        string _title;
        bool _isBusy;
        bool _isEmptyList;

        public BaseViewModel(INavigation navigation = null)
        {
            Navigation = navigation;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get { return _title; }
            // Title, IsBusy and IsEmptyList raise the event even when the value is unchanged.
            set { _title = value; OnPropertyChanged(); }
        }

        [JsonIgnore]
        public INavigation Navigation { get; set; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        public bool IsEmptyList
        {
            get { return _isEmptyList; }
            set { _isEmptyList = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Public, so subclasses can raise the event for any name. CallerMemberName fills in the
        /// calling property; for example, a call from IsBusy raises "IsBusy".
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
