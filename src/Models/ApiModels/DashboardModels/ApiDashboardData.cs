/*
 * ClubLadderId is nullable, so a missing club ladder differs from an id of 0. LadderId has no such
 * case and defaults to 0.
 */
namespace DaltaFen.Models.ApiModels.DashboardModels
{
    public class ApiDashboardData
    {
        public int MyCurrentLaddersCount { get; set; }
        public string LadderName { get; set; }
        public int LadderId { get; set; }
        public int JoinableLaddersCount { get; set; }
        public int PendingChallengeCount { get; set; }
        public int RecentMatchCount { get; set; }
        public int PendingProposals { get; set; }
        public int TransactionCount { get; set; }
        public int? ClubLadderId { get; set; }
        public string ClubLadderName { get; set; }
    }
}
