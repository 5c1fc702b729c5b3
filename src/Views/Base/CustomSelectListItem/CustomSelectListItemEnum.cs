/*
 * Fourteen zero-based list kinds, from match scoring fields to partner, opponent and
 * ladder-joining choices; Location is the default value zero.
 */
namespace DaltaFen.Views.Base.CustomSelectListItem
{
    public enum CustomSelectListItemEnum
    {
        Location = 0,
        WinnerName = 1,
        MatchStatus = 2,
        WinnerScore = 3,
        LoserScore = 4,
        WinnerTieBreak = 5,
        LoserTieBreak = 6,
        NumberOfSets = 7,
        MyPartner = 8,
        Opp1 = 9,
        Opp2 = 10,
        JoinLadder = 11,
        JoinLadderPayment = 12,
        JoinLadderPaymentProfilePayment = 13
    }
}
