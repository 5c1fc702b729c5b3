/*
 * Result of a paid ladder join, carrying only a rank value.
 */
namespace DaltaFen.Views.JoinLadder.ViewModels
{
   public class JoinLadderResponse
    {
        public int Rank { get; set; }
    }
}
