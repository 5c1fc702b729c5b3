/*
 * Holds the login form's user name and password, each announcing its changes through
 * BaseViewModel.OnPropertyChanged. The class contains no sign-in logic.
 */
namespace DaltaFen.ViewModels
{
    public class LoginPageViewModel : BaseViewModel
    {
        string _userName;
        string _password;

        public string UserName
        {
            get { return _userName; }
            set { _userName = value; OnPropertyChanged(); }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; OnPropertyChanged(); }
        }
    }
}
