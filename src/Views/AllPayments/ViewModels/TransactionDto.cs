/*
 * Carries one payment transaction from the API to the payments list, holding raw values next to
 * display-ready strings.
 */
using System;

namespace DaltaFen.Views.AllPayments.ViewModels
{
    public class TransactionDto
    {
        public int Id { get; set; }
        public TransactionType TransactionType { get; set; }
        public double Amount { get; set; }
        public DateTime Date { get;  set; }
        public string Notes { get; set; }
        public string StripeChargeId { get; set; }
        public string Last4 { get; set; }
        public string LadderName { get; set; }
        /// <summary>
        /// Display strings are set on their own; nothing here derives them from Date or Amount or
        /// keeps them in sync.
        /// </summary>
        public string DateDisplay { get; set; }
        public string AmountDisplay { get; set; }
        public bool IsPaymentType { get; set; }
        public bool ShowReceiptUrl { get; set; }
        public string TransactionTypeDisplay { get; set; }
        public virtual string Last4CreditCardWithDots { get; set; }
        /// <summary>
        /// Nullable, so a transaction without a parent holds null instead of 0.
        /// </summary>
        public int? ParentTransactionId { get; set; }
        public int LadderId { get; set; }
        public bool IsRefunded { get; set; }
        public int PlayerId { get; set; }
        public string ReceiptUrl { get; set; }
    }
}
