/*
 * Abstract page base whose view model type is fixed as MyCurrentLadderViewModel.
 */
using DaltaFen.Views.Base;

namespace DaltaFen.Views.MyCurrentLadder
{
    public abstract class MyCurrentLadderPageXaml : ModelBoundContentPage<MyCurrentLadderViewModel>
    {
        protected MyCurrentLadderPageXaml()
        {
        }
    }
}
