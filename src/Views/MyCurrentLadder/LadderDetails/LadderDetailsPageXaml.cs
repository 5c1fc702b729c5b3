/*
 * Provides the ladder details page with an abstract base that binds it to LadderDetailsViewModel
 * through ModelBoundContentPage.
 */
using DaltaFen.Views.Base;
using DaltaFen.Views.Common;
using DaltaFen.Code.Extensions;

#pragma warning disable
namespace DaltaFen.Views.MyCurrentLadder.LadderDetails
{
    public abstract class LadderDetailsPageXaml : ModelBoundContentPage<LadderDetailsViewModel>
    {
        protected LadderDetailsPageXaml()
        {
        }
    }
}
