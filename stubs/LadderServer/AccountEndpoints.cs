// Stand-in for the club's REST server: sign-in, password reset and the member dashboard.
namespace LadderServer;

public static class AccountEndpoints
{
    public static void Map(RouteGroupBuilder api)
    {
        // The user name and password come in the Basic authorization header, never in the address.
        api.MapGet("accounts/authenticate", (HttpContext context) =>
        {
            var member = context.Member();
            if (member == null)
                return Results.Json(new { IsSuccessStatusCode = false, IsActive = false, Message = "The user name or password is incorrect." }, ClubServer.Json);
            return Results.Json(new { IsSuccessStatusCode = true, IsActive = member.Active, Message = (string)null }, ClubServer.Json);
        });

        api.MapPost("accounts/forgotPassword", (string userName, ClubData data) =>
        {
            var member = data.Members.FirstOrDefault(m => m.UserName == userName);
            return member == null
                ? ClubServer.Refused("No member has the user name " + userName + ".")
                : ClubServer.Done("Instructions to reset your password were sent to " + member.Email + ".");
        });

        api.MapGet("MemberDashboard/getDashboardData", (HttpContext context, ClubData data) =>
        {
            var member = context.Member();
            var teams = data.TeamsOf(member).ToList();
            var ladders = teams.Select(t => data.Ladder(t.LadderId)).ToList();
            var clubLadder = ladders.FirstOrDefault(l => l.IsClubLadder);
            return ClubServer.Wrapped(new
            {
                MyCurrentLaddersCount = teams.Count,
                LadderName = teams.Count == 1 ? ladders[0].Name : null,
                LadderId = teams.Count == 1 ? ladders[0].Id : 0,
                JoinableLaddersCount = data.Ladders.Count(l => !ladders.Contains(l)),
                PendingChallengeCount = data.OpenChallengesOf(member).Count(),
                RecentMatchCount = data.MatchesOf(member).Count(),
                PendingProposals = data.ProposalsFor(member).Count(),
                TransactionCount = data.Payments.Count(p => p.MemberId == member.Id),
                ClubLadderId = clubLadder?.Id,
                ClubLadderName = clubLadder?.Name
            });
        });
    }
}
