/*
 * Adds no members; it only fixes the payment page's bound view model type.
 */
using DaltaFen.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DaltaFen.Views.JoinLadder.LadderJoinPayment
{
    public abstract class LadderJoinPaymentPageXaml : ModelBoundContentPage<JoinLadderPaymentViewModel>
    {
    }
}
