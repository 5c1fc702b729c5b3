/*
 * Abstract page base whose view model type is fixed as ReportScoreViewModel.
 */
using DaltaFen.Views.Base;

namespace DaltaFen.Views.MyChallenges.ReportScore
{
    public abstract class ReportScorePageXaml : ModelBoundContentPage<ReportScoreViewModel>
    {
    }
}
