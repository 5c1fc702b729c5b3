/*
 * Closes the generic ModelBoundContentPage over ProposeMatchViewModel as a non-generic base page
 * type.
 */
using DaltaFen.Views.Base;

namespace DaltaFen.Views.MyCurrentLadder.ProposeMatch
{
    public abstract class ProposeMatchPageXaml : ModelBoundContentPage<ProposeMatchViewModel>
    {
    }
}
