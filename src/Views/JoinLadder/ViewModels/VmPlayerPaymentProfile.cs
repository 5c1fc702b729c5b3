/*
 * Player name and email, the same fields the join request carries.
 */
namespace DaltaFen.Views.JoinLadder.ViewModels
{
    public class VmPlayerPaymentProfile
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }
    }
}
