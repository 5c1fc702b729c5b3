/*
 * Ten member page kinds numbered 1 to 10; an unset default of 0 matches no page.
 */
namespace DaltaFen.Views.Navigation.ViewModels
{
    public enum MemberNavPageTypeEnum
    {
        Dashboard = 1,
        MyCurrentLadder = 2,
        JoinLadder = 3,
        MyChallenges = 4,
        MyRecentMatches = 5,
        MatchProposals = 6,
        AllMatches = 7,
        MyProfile = 8,
        LadderDetails = 9,
        AllPayments = 10
    }
}
