/*
 * Adds a network check to the Stripe services that a helper must provide.
 */
using DaltaFen.Stripe;

namespace DaltaFen.Code.Services
{
    public interface IHelperService : IStripeServices
    {
        bool IsNetworkAvailable();
    }
}
