// Stand-in for the club's REST server: the member's ladders, a ladder's details and rules,
// rankings with challenges, proposing a match, dropping out and taking a temporary leave.
using System.Text.Json;

namespace LadderServer;

public static class LadderEndpoints
{
    public static void Map(RouteGroupBuilder api)
    {
        api.MapGet("CurrentLadder/getCurrentLadders", (HttpContext context, ClubData data) =>
        {
            var member = context.Member();
            return ClubServer.Wrapped(data.TeamsOf(member).Select(team =>
            {
                var ladder = data.Ladder(team.LadderId);
                var partner = team.MemberIds.Where(id => id != member.Id).Select(id => data.Member(id).FullName).FirstOrDefault();
                var wildcard = team.WildcardsLeft > 0 ? $"You have {team.WildcardsLeft} wildcard challenge(s) left." : null;
                return new
                {
                    LadderId = ladder.Id,
                    ladder.Name,
                    RankDisplay = $"Rank {team.Rank} of {data.Rankings(ladder.Id).Count}" + (team.OnLeave ? " (on leave)" : ""),
                    PartnerName = partner,
                    IsPartnerNameVisible = partner != null,
                    WildcardMessage = wildcard,
                    IsWildcardMessageVisible = wildcard != null,
                    IsProposeMatchVisible = ladder.LadderStyle == "ActivityBased"
                };
            }).ToList());
        });

        api.MapGet("CurrentLadder/GetLadderDetails", (int ladderId, HttpContext context, ClubData data) =>
        {
            var ladder = data.Ladder(ladderId);
            if (ladder == null)
                return ClubServer.Refused("There is no such ladder.");
            return ClubServer.Plain(new
            {
                ladder.Id,
                ladder.Name,
                ladder.AdminEmails,
                TeamId = data.TeamOn(context.Member(), ladderId)?.Id ?? 0,
                ladder.LadderStyle
            });
        });

        api.MapGet("joinladder/GetLadderRules", (int ladderId, ClubData data) =>
        {
            var ladder = data.Ladder(ladderId);
            return ladder == null ? ClubServer.Refused("There is no such ladder.") : ClubServer.Plain(ladder.Rules);
        });

        api.MapGet("CurrentLadder/getIssueChallengeList", (int ladderId, HttpContext context, ClubData data) =>
        {
            var ladder = data.Ladder(ladderId);
            var mine = data.TeamOn(context.Member(), ladderId);
            if (ladder == null || mine == null)
                return ClubServer.Refused("You are not on this ladder.");
            var canChallenge = data.OpenChallengeCount(mine) < ladder.MaxOpenChallenges;
            return ClubServer.Wrapped(data.Rankings(ladderId).Select(team => Row(data, ladder, mine, team, canChallenge)).ToList());
        });

        api.MapPost("CurrentLadder/IssueChallengeWithOpp", (int ladderId, int teamId, int teamOpponent, string eligibilityFlag, HttpContext context, ClubData data) =>
        {
            var mine = data.TeamOn(context.Member(), ladderId);
            var other = data.Team(teamOpponent);
            if (mine == null || mine.Id != teamId || other == null || other.LadderId != ladderId || other.Dropped)
                return ClubServer.Refused("That challenge is not possible.");
            if (other.Rank >= mine.Rank || data.OpenChallengeBetween(mine, other) != null)
                return ClubServer.Refused("You can only challenge a team ranked above you that you have no open challenge with.");
            var reasons = data.IneligibilityReasons(mine, other, out var flag);
            if (reasons.Any())
                return ClubServer.Refused(string.Join(" ", reasons));
            if (flag == "Wildcard")
                mine.WildcardsLeft--;
            data.Challenges.Add(new Challenge
            {
                Id = data.NextId(data.Challenges, c => c.Id),
                LadderId = ladderId,
                ChallengerTeamId = mine.Id,
                OpponentTeamId = other.Id,
                Status = ChallengeStatus.Pending
            });
            return ClubServer.Done("Challenge issued to " + data.TeamName(other) + ".");
        });

        api.MapGet("CurrentLadder/GetProposeMatchModel", (int ladderId, HttpContext context, ClubData data) =>
        {
            var member = context.Member();
            var ladder = data.Ladder(ladderId);
            var mine = data.TeamOn(member, ladderId);
            if (ladder == null || mine == null)
                return ClubServer.Refused("You are not on this ladder.");
            return ClubServer.Plain(new
            {
                LocationsSelectListItem = ladder.Locations.Select(l => new SelectItem(l.Name, l.Id.ToString())).ToList(),
                ladder.AllowPreferredLocation,
                ladder.IsIndividualLadder,
                Players = ladder.IsIndividualLadder
                    ? data.Rankings(ladderId).SelectMany(t => t.MemberIds).Where(id => id != member.Id)
                        .Select(id => new SelectItem(data.Member(id).FullName, id.ToString())).ToList()
                    : new List<SelectItem>(),
                TeamId = mine.Id,
                ShowMyEmail = false
            });
        });

        api.MapPost("CurrentLadder/ProposeMatch", (JsonElement body, HttpContext context, ClubData data) =>
        {
            var member = context.Member();
            var team = data.TeamsOf(member).FirstOrDefault(t => t.Id == Int(body, "TeamId"));
            if (team == null)
                return ClubServer.Refused("You are not on this ladder.");
            var ladder = data.Ladder(team.LadderId);
            var date = body.GetProperty("MatchDate").ValueKind == JsonValueKind.Null ? (DateTime?)null : body.GetProperty("MatchDate").GetDateTime();
            var time = body.GetProperty("MatchTime").ValueKind == JsonValueKind.Null ? (TimeSpan?)null : TimeSpan.Parse(body.GetProperty("MatchTime").GetString());
            if (date == null || time == null)
                return ClubServer.Refused("A proposal needs a date and a time.");
            var location = ladder.Locations.FirstOrDefault(l => l.Id == Int(body, "Location"))?.Name;
            var preferred = body.TryGetProperty("PreferredLocation", out var p) && p.ValueKind == JsonValueKind.String ? p.GetString() : null;
            var players = data.Rankings(ladder.Id).SelectMany(t => t.MemberIds).ToHashSet();
            int? Player(string name)
            {
                var id = Int(body, name);
                return id.HasValue && ladder.IsIndividualLadder && players.Contains(id.Value) && id != member.Id ? id : null;
            }
            data.Challenges.Add(new Challenge
            {
                Id = data.NextId(data.Challenges, c => c.Id),
                LadderId = ladder.Id,
                ChallengerTeamId = team.Id,
                Status = ChallengeStatus.Proposal,
                MatchDate = date.Value.Date + time.Value,
                LocationName = location ?? (string.IsNullOrWhiteSpace(preferred) ? null : preferred),
                ProposerId = member.Id,
                PartnerId = Player("PartnerId"),
                OpponentId = Player("OpponentId"),
                OpponentPartnerId = Player("OppPartnerId"),
                ShowEmail = body.TryGetProperty("ShowMyEmail", out var show) && show.ValueKind == JsonValueKind.True
            });
            return ClubServer.Done("Your proposal was sent to the players of " + ladder.Name + ".");
        });

        api.MapPost("CurrentLadder/PlayerRemoveFromLadder", (int ladderId, int teamId, HttpContext context, ClubData data) =>
        {
            var team = data.TeamOn(context.Member(), ladderId);
            if (team == null || team.Id != teamId)
                return ClubServer.Refused("You are not on this ladder.");
            foreach (var challenge in data.Challenges.Where(c => ChallengeStatus.IsOpen(c.Status) && (c.ChallengerTeamId == team.Id || c.OpponentTeamId == team.Id)))
                challenge.Status = ChallengeStatus.Withdrawn;
            team.Dropped = true;
            data.CloseRanksBelow(ladderId, team.Rank);
            return ClubServer.Done("You were dropped from " + data.Ladder(ladderId).Name + ".");
        });

        api.MapPost("CurrentLadder/TemporaryLeaveLadder", (int ladderId, int teamId, HttpContext context, ClubData data) =>
        {
            var team = data.TeamOn(context.Member(), ladderId);
            if (team == null || team.Id != teamId)
                return ClubServer.Refused("You are not on this ladder.");
            if (team.OnLeave)
                return ClubServer.Refused("You are already on temporary leave.");
            team.OnLeave = true;
            return ClubServer.Done("Your temporary leave from " + data.Ladder(ladderId).Name + " has started.");
        });
    }

    static int? Int(JsonElement body, string name) =>
        body.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.Number ? value.GetInt32() : null;

    /// <summary>A rankings row, with the one action my team may take on the row's team.</summary>
    static object Row(ClubData data, Ladder ladder, Team mine, Team team, bool canChallenge)
    {
        var open = team == mine ? null : data.OpenChallengeBetween(mine, team);
        var reasons = new List<string>();
        string flag = null;
        var above = team.Rank < mine.Rank && ladder.ChallengeRange > 0;
        if (open == null && above)
            reasons = data.IneligibilityReasons(mine, team, out flag);
        var played = data.Matches.Where(m => m.WinnerTeamId == team.Id || m.LoserTeamId == team.Id).OrderByDescending(m => m.DatePlayed).ToList();
        var streak = played.TakeWhile(m => m.WinnerTeamId == team.Id).Count();
        var name = data.TeamName(team) + (team.OnLeave ? " (on leave)" : "");
        return new
        {
            LadderId = ladder.Id,
            TeamId = mine.Id,
            TeamOpponentId = team.Id,
            ChallengeId = open?.Id,
            EligibilityFlag = flag,
            PlayerFullName = data.TeamName(team),
            TeamOpponentName = data.TeamName(team),
            IneligibilityReasonList = reasons,
            CanMakeAdditionalChallenges = canChallenge,
            DisplayPoints = ladder.LadderStyle == "ActivityBased",
            ladder.IsIndividualLadder,
            CurrentChallengeCount = data.OpenChallengeCount(mine),
            GridRowSpan = 3,
            CardBackgroundColor = team == mine ? "#DCEFD9" : "#FFFFFF",
            RankCircle = 30,
            RankScore = 16,
            RankDisplay = team.Rank.ToString(),
            PlayerFullNameWithRankDisplay = team.Rank + ". " + name,
            PlayerStreakDetails = played.Count == 0 ? "No matches yet" : streak > 0 ? $"Won {streak} in a row" : "Lost the last match",
            DisplayFireIcon = streak >= 2,
            PointsValue = (played.Count(m => m.WinnerTeamId == team.Id) * 3 + played.Count).ToString(),
            IsAcceptButtonVisible = open?.Status == ChallengeStatus.Pending && open.OpponentTeamId == mine.Id,
            IsIssueChallengeVisible = open == null && above && reasons.Count == 0,
            IsWithdrawChallengeVisible = open?.Status == ChallengeStatus.Pending && open.ChallengerTeamId == mine.Id,
            IsIneligibilityReasonVisible = open == null && above && reasons.Count > 0,
            IsReportScoreVisible = open?.Status == ChallengeStatus.Accepted
        };
    }
}
