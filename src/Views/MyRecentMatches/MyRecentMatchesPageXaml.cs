using Rg.Plugins.Popup.Extensions;
using DaltaFen.Code.Constants;
using DaltaFen.Code.Controllers;
using DaltaFen.Code.Enums;
using DaltaFen.Code.Exceptions;
using DaltaFen.Code.Helpers;
using DaltaFen.Views.Base;
using DaltaFen.Views.MyCurrentLadder;
using DaltaFen.Views.NotificationsViewer;
using DaltaFen.Views.PublicControls;
using DaltaFen.Views.StatsViewer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.MyRecentMatches
{
    /// <summary>
    /// Closes the generic page base over MyRecentMatchesViewModel, so pages deriving from it need
    /// no type argument.
    /// </summary>
    public abstract class MyRecentMatchesPageXaml : ModelBoundContentPage<MyRecentMatchesViewModel>
    {
        protected MyRecentMatchesPageXaml()
        {
        }
    }
}
