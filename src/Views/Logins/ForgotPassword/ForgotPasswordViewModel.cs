/*
 * Holds a username and a loaded flag, raising a property-change notification by name on every set
 * so bound views refresh.
 */
namespace DaltaFen.Views.Logins.ForgotPassword
{
    public class ForgotPasswordViewModel : ViewModels.BaseViewModel
    {
        private string _username;
        private bool _isDataLoaded;

        public string Username
        {
            get { return _username; }
            // Notifies even when the value is unchanged; the name string must match the property.
            set { _username = value; OnPropertyChanged("Username"); }
        }

        public bool IsDataLoaded
        {
            get { return _isDataLoaded; }
            set { _isDataLoaded = value; OnPropertyChanged("IsDataLoaded"); }
        }

        public ForgotPasswordViewModel() : base(null)
        {
        }
    }
}
