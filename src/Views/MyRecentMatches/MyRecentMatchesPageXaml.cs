/*
 * Declares an abstract base page bound to MyRecentMatchesViewModel through ModelBoundContentPage,
 * adding only a protected parameterless constructor.
 */
using Rg.Plugins.Popup.Extensions;
using DaltaFen.Code.Constants;
using DaltaFen.Code.Exceptions;
using DaltaFen.Views.Base;
using DaltaFen.Views.MyCurrentLadder;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.MyRecentMatches
{
    public abstract class MyRecentMatchesPageXaml : ModelBoundContentPage<MyRecentMatchesViewModel>
    {
        protected MyRecentMatchesPageXaml()
        {
        }
    }
}
