/*
 * Abstract page whose generic base is closed over JoinLadderViewModel.
 */
namespace DaltaFen.Views.JoinLadder
{
    public abstract class JoinLadderPageXaml : Base.ModelBoundContentPage<JoinLadderViewModel>
    {
        protected JoinLadderPageXaml()
        {
        }
    }
}
