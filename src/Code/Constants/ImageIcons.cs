/*
 * Holds the image file names used as section icons, each ending in _64.png. The fields are static
 * and settable, so a new value is seen by every later reader.
 */
namespace DaltaFen.Code.Constants
{
    public static class ImageIcons
    {
        public static string MyCurrentLadder = "ladder_64.png";
        public static string JoinLadder = "join_ladder_64.png";
        public static string MyChallenges = "challenges_64.png";
        public static string MyRecentMatches = "results_64.png";
        public static string MatchProposals = "proposals_64.png";
        public static string AllMatches = "all_matches_64.png";
        public static string MyProfile = "profile_64.png";
        public static string AllPayments = "payments_64.png";
    }
}
