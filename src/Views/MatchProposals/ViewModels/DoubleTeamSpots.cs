/*
 * Three zero-based positions; Partner is the default value zero.
 */
namespace DaltaFen.Views.MatchProposals.ViewModels
{
    public enum DoubleTeamSpots
    {
        Partner = 0,
        Opp = 1,
        OppPartner = 2
    }
}
