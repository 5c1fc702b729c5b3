// Stand-in for the club's REST server: answering and withdrawing challenges.
namespace LadderServer;

public static class ChallengeEndpoints
{
    public static void Map(RouteGroupBuilder api)
    {
        api.MapPost("MyChallenges/WithdrawChallenge", (int challengeId, HttpContext context, ClubData data) =>
        {
            var challenge = Mine(data, context, challengeId, c => c.ChallengerTeamId);
            if (challenge == null || !ChallengeStatus.IsOpen(challenge.Status))
                return ClubServer.Refused("You have no open challenge to withdraw.");
            challenge.Status = ChallengeStatus.Withdrawn;
            return ClubServer.Done("Challenge withdrawn.");
        });

        api.MapPost("MyChallenges/AcceptChallenge", (int challengeId, HttpContext context, ClubData data) =>
        {
            var challenge = Mine(data, context, challengeId, c => c.OpponentTeamId ?? 0);
            if (challenge == null || challenge.Status != ChallengeStatus.Pending)
                return ClubServer.Refused("There is no pending challenge against you to accept.");
            challenge.Status = ChallengeStatus.Accepted;
            return ClubServer.Done("Challenge accepted.");
        });
    }

    /// <summary>The challenge, when the signed-in member is on the team the selector picks.</summary>
    public static Challenge Mine(ClubData data, HttpContext context, int challengeId, Func<Challenge, int> team)
    {
        var challenge = data.Challenges.FirstOrDefault(c => c.Id == challengeId);
        return challenge != null && data.TeamsOf(context.Member()).Any(t => t.Id == team(challenge)) ? challenge : null;
    }
}
