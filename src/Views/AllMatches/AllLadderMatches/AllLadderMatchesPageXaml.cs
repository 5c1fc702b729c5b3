using Xamarin.Forms;
using DaltaFen.ViewModels;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.AllMatches.AllLadderMatches
{
    /// <summary>
    /// Abstract; the generic argument fixes which view model this page binds to.
    /// </summary>
    public abstract class AllLadderMatchesPageXaml : DaltaFen.Views.Base.ModelBoundContentPage<AllLadderMatchesViewModel>
    {
        protected AllLadderMatchesPageXaml()
        {
        }
    }
}
