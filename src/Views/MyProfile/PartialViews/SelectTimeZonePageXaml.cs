/*
 * Non-generic abstract base that binds the time-zone page to MyProfileHelperViewModel.
 */
using DaltaFen.Views.Base;
using DaltaFen.Views.MyProfile.PartialViews.ViewModels;
using Xamarin.Forms;

namespace DaltaFen.Views.MyProfile.PartialViews
{
    public abstract class SelectTimeZonePageXaml : ModelBoundContentPage<MyProfileHelperViewModel>
    {
    }
}
