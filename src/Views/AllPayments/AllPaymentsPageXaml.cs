/*
 * Abstract, non-generic page base bound to an AllPaymentsViewModel.
 */
namespace DaltaFen.Views.AllPayments
{
    public abstract class AllPaymentsPageXaml : Base.ModelBoundContentPage<AllPaymentsViewModel>
    {
    }
}
