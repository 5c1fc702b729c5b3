/*
 * Fixed English labels for the app's sections. Each is a computed property that returns a literal,
 * so the text is not localized and cannot change at run time.
 */
namespace DaltaFen.Resx
{
    public static class AppResources
    {
        public static string NavigationMyCurrentLadder => "My Ladders";
        public static string NavigationJoinLadder => "Join Ladder";
        public static string NavigationMyChallenges => "My Challenges";
        public static string NavigationMyRecentMatches => "My Results";
        public static string NavigationMatchProposals => "Open Proposals";
        public static string NavigationAllMatches => "All Matches";
        public static string NavigationMyProfile => "My Profile";
    }
}
