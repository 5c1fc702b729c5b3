/*
 * Request data for a paid ladder join: the ladder, an optional partner and payment profile, player
 * details, a card token and a save flag.
 */
namespace DaltaFen.Views.JoinLadder.ViewModels
{
    public class JoinLadderWithFeeFilter
    {
        public int LadderId { get; set; }
        public int? PartnerId { get; set; }
        public int? PaymentProfileId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string CardToken { get; set; }
        public bool SaveForFuture { get; set; }
    }
}
