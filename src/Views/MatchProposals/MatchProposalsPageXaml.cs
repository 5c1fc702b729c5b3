/*
 * Ties the page to MatchProposalsViewModel through a non-generic abstract base class.
 */
using DaltaFen.ViewModels;
using DaltaFen.Views.Base;

namespace DaltaFen.Views.MatchProposals
{
    public abstract class MatchProposalsPageXaml : ModelBoundContentPage<MatchProposalsViewModel>
    {
        protected MatchProposalsPageXaml()
        {

        }
    }
}
