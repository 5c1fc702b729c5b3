namespace DaltaFen.Stripe
{
    /// <summary>
    /// CardToToken returns a plain string rather than a Task, so callers wait synchronously for the
    /// token.
    /// </summary>
    public interface IStripeServices
    {
        /// <summary>
        /// return token from the credit card object
        /// </summary>
        string CardToToken(CreditCard creditCard);
    }
}
