// Stand-in for the club's REST server: the member's challenges, answering and withdrawing them,
// and reporting a score, which records the match and applies the ladder rule to the ranks.
using System.Globalization;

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

        api.MapGet("MyChallenges/getChallenges", (HttpContext context, ClubData data) =>
        {
            var member = context.Member();
            return ClubServer.Wrapped(data.OpenChallengesOf(member).OrderBy(c => c.MatchDate).Select(c => Row(data, member, c)).ToList());
        });

        api.MapPost("MyChallenges/DenyChallenge", (int challengeId, HttpContext context, ClubData data) =>
        {
            var challenge = Mine(data, context, challengeId, c => c.OpponentTeamId ?? 0);
            if (challenge == null || challenge.Status != ChallengeStatus.Pending)
                return ClubServer.Refused("There is no pending challenge against you to deny.");
            challenge.Status = ChallengeStatus.Denied;
            return ClubServer.Done("Challenge denied.");
        });

        api.MapPost("MyChallenges/WithdrawChallengeFromOpp", (int challengeId, HttpContext context, ClubData data) =>
        {
            var challenge = Mine(data, context, challengeId, c => c.OpponentTeamId ?? 0);
            if (challenge == null || !ChallengeStatus.IsOpen(challenge.Status))
                return ClubServer.Refused("You have no open challenge from this opponent to withdraw from.");
            challenge.Status = ChallengeStatus.Withdrawn;
            return ClubServer.Done("You withdrew from the challenge.");
        });

        api.MapGet("MyChallenges/GetReportScore", (int ladderId, int challengeId, HttpContext context, ClubData data) =>
        {
            var challenge = Playing(data, context, challengeId);
            if (challenge == null || challenge.LadderId != ladderId)
                return ClubServer.Refused("There is no accepted challenge of yours to report.");
            var ladder = data.Ladder(ladderId);
            var teams = new[] { data.Team(challenge.ChallengerTeamId), data.Team(challenge.OpponentTeamId.Value) };
            return ClubServer.Plain(new
            {
                PlayersList = teams.Select(t => new SelectItem(data.TeamName(t), t.Id.ToString())).ToList(),
                ChallengerDisplay = data.TeamName(teams[0]),
                OpponentDisplay = data.TeamName(teams[1]),
                MaxSets = ladder.MinSets,
                NumberOfSets = ladder.MaxSets,
                ladder.AllowOneSetMatches,
                ladder.MaximumIndividualWinsInSet,
                ladder.MinimumIndividualGamesToWinSet,
                ladder.WinningGameDifferential,
                LadderName = ladder.Name
            });
        });

        api.MapPost("MyChallenges/SubmitScorecard", (int challengeId, string score, string matchOutcome, int winnerId, HttpContext context, ClubData data) =>
        {
            var challenge = Playing(data, context, challengeId);
            if (challenge == null)
                return ClubServer.Refused("There is no accepted challenge of yours to report.");
            if (winnerId != challenge.ChallengerTeamId && winnerId != challenge.OpponentTeamId)
                return ClubServer.Refused("The winner must be one of the two teams.");
            var winner = data.Team(winnerId);
            var loser = data.Team(winnerId == challenge.ChallengerTeamId ? challenge.OpponentTeamId.Value : challenge.ChallengerTeamId);
            data.Matches.Add(new Match
            {
                Id = data.NextId(data.Matches, m => m.Id),
                LadderId = challenge.LadderId,
                WinnerTeamId = winner.Id,
                LoserTeamId = loser.Id,
                WinnerRank = winner.Rank,
                LoserRank = loser.Rank,
                Score = (score ?? "").Trim(),
                Outcome = matchOutcome ?? "",
                DatePlayed = DateTime.Now
            });
            challenge.Status = ChallengeStatus.Played;
            // A winner ranked below the loser takes the loser's place; the teams in between move down one.
            if (winner.Rank > loser.Rank)
            {
                var newRank = loser.Rank;
                foreach (var team in data.Rankings(challenge.LadderId).Where(t => t.Rank >= newRank && t.Rank < winner.Rank))
                    team.Rank++;
                winner.Rank = newRank;
            }
            return ClubServer.Done("Score posted.");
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

    /// <summary>An accepted challenge the signed-in member plays in.</summary>
    static Challenge Playing(ClubData data, HttpContext context, int challengeId)
    {
        var challenge = Mine(data, context, challengeId, c => c.ChallengerTeamId) ?? Mine(data, context, challengeId, c => c.OpponentTeamId ?? 0);
        return challenge?.Status == ChallengeStatus.Accepted ? challenge : null;
    }

    /// <summary>A row of My challenges, seen from the member's side.</summary>
    static object Row(ClubData data, Member member, Challenge challenge)
    {
        var ladder = data.Ladder(challenge.LadderId);
        var challenger = data.Team(challenge.ChallengerTeamId);
        var opponent = data.Team(challenge.OpponentTeamId.Value);
        var iChallenged = challenger.MemberIds.Contains(member.Id);
        var mine = iChallenged ? challenger : opponent;
        var theirs = iChallenged ? opponent : challenger;
        var partner = mine.MemberIds.Where(id => id != member.Id).Select(data.Member).FirstOrDefault();
        var opponents = theirs.MemberIds.Select(data.Member).ToList();
        var pending = challenge.Status == ChallengeStatus.Pending;
        return new
        {
            ChallengeId = challenge.Id,
            LadderId = ladder.Id,
            ladder.LadderTypeId,
            LadderName = ladder.Name,
            ladder.IsIndividualLadder,
            OpponentDisplay = data.TeamName(theirs),
            PartnerDisplay = partner?.FullName,
            OpponentsDisplay = data.TeamName(theirs),
            TeamOpponentName = data.TeamName(theirs),
            StatusDisplay = pending
                ? (iChallenged ? "Waiting for " + data.TeamName(theirs) + " to accept" : data.TeamName(theirs) + " challenged you")
                : "Accepted: report the score after the match",
            IsDescriptionBlockVisible = challenge.MatchDate.HasValue,
            DescriptionLabelDisplay = "Match Date:",
            DescriptionValueDisplay = challenge.MatchDate?.ToString("ddd, MMM d, yyyy h:mm tt", CultureInfo.InvariantCulture),
            IsLocationDisplayVisible = !string.IsNullOrEmpty(challenge.LocationName),
            LocationDisplay = challenge.LocationName,
            IsForfeitsOnDisplayVisible = false,
            ForfeitsOnDisplay = (string)null,
            DisplayAcceptDenyButtons = pending && !iChallenged,
            DisplayReportScoreButton = !pending,
            DisplayWithdrawChallengeButton = iChallenged,
            DisplayWithdrawChallengeFromOpponentButton = !pending && !iChallenged,
            PartnerEmail = partner?.Email,
            PartnerPhone = partner?.Phone,
            TeamOpponentEmailDisplay = opponents[0].Email,
            TeamOpponentPhoneDisplay = opponents[0].Phone,
            Team2OpponentEmailDisplay = opponents.Skip(1).FirstOrDefault()?.Email,
            Team2OpponentPhoneDisplay = opponents.Skip(1).FirstOrDefault()?.Phone
        };
    }

    /// <summary>The challenge, when the signed-in member is on the team the selector picks.</summary>
    public static Challenge Mine(ClubData data, HttpContext context, int challengeId, Func<Challenge, int> team)
    {
        var challenge = data.Challenges.FirstOrDefault(c => c.Id == challengeId);
        return challenge != null && data.TeamsOf(context.Member()).Any(t => t.Id == team(challenge)) ? challenge : null;
    }
}
