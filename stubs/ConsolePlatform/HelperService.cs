// Stand-in for the phone platform's helper service: the network check is real; the card tokenizer
// is a billing stand-in that answers unpaid (no token) unless a test's own call approves cards.
using System;
using System.Net.NetworkInformation;
using DaltaFen.Code.Services;
using DaltaFen.Stripe;

namespace ConsolePlatform
{
    public class HelperService : IHelperService
    {
        /// <summary>Set only by a test's own call; nothing else approves a card.</summary>
        public static bool ApproveCards { get; set; }

        public bool IsNetworkAvailable() => NetworkInterface.GetIsNetworkAvailable();

        public string CardToToken(CreditCard creditCard) =>
            ApproveCards ? "tok_" + Guid.NewGuid().ToString("N") : null;
    }
}
