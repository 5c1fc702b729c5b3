using Rg.Plugins.Popup.Extensions;
using DaltaFen.Views.Logins.ForgotPassword;

namespace DaltaFen.Views.JoinLadder
{
    /// <summary>
    /// Abstract, so only derived pages are created, each bound to JoinLadderViewModel.
    /// </summary>
    public abstract class JoinLadderPageXaml : Base.ModelBoundContentPage<JoinLadderViewModel>
    {
        protected JoinLadderPageXaml()
        {
        }
    }
}
