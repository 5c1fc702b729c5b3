/*
 * Abstract, empty page base that fixes its bound view model to AcceptMatchProposalsViewModel.
 */
using DaltaFen.Views.Base;

namespace DaltaFen.Views.MatchProposals.AcceptMatchProposals
{
    public abstract class AcceptMatchProposalsPageXaml : ModelBoundContentPage<AcceptMatchProposalsViewModel>
    {
    }
}
