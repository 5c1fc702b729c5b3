using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaltaFen.Views.MyProfile.PartialViews.ViewModels;
using DaltaFen.Services.DaltaFenHttpClient;
using DaltaFen.Services.ExtendedXrmCustomActions.Response;
using DaltaFen.ViewModels.Base;
using DaltaFen.Services.ExtendedXrmCustomActions.Parameter;
using DaltaFen.Services.ExtendedXrmCustomActions;
using DaltaFen.Services.DaltaFenCacheHandler;
using DaltaFen.Services.Cache;
using DaltaFen.Utils;
using DaltaFen.Controls;
using DaltaFen.Views.Base;
using NodaTime;
using NodaTime.TimeZones;
using UXDivers.Artina.Auth.Model;
using DaltaFen.Services.Model;

namespace DaltaFen.Views.MyCurrentLadder
{
    /// <summary>
    /// Fixes the page's view model type to MyCurrentLadderViewModel, the same type the page's XAML
    /// names.
    /// </summary>
    public abstract class MyCurrentLadderPageXaml : ModelBoundContentPage<MyCurrentLadderViewModel>
    {
        /// <summary>
        /// Abstract with a protected constructor, so only a derived page can be created.
        /// </summary>
        protected MyCurrentLadderPageXaml()
        {
        }
    }
}
