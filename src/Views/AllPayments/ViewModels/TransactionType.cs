/*
 * Payment and refund kinds; numbering starts at 1, so default zero matches neither.
 */
namespace DaltaFen.Views.AllPayments.ViewModels
{
    public enum TransactionType
    {
        Payment = 1,
        Refund = 2,
    }
}
