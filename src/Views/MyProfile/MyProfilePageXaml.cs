/*
 * Abstract page base fixing the bound view model to MyProfileViewModel, adding no members of its
 * own.
 */
using DaltaFen.Views.Base;
using DaltaFen.ViewModels;
using Xamarin.Forms;

namespace DaltaFen.Views.MyProfile
{
    public abstract class MyProfilePageXaml : ModelBoundContentPage<MyProfileViewModel>
    {
        protected MyProfilePageXaml()
        {
        }
    }
}
