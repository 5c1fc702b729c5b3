/*
 * Gives the login page a non-generic base type bound to LoginPageViewModel.
 */
using DaltaFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.Logins
{
    public abstract class LoginPageXaml : Base.ModelBoundContentPage<LoginPageViewModel>
    {
    }
}
