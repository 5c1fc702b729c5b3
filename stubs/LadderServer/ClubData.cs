// Stand-in for the club's REST server: its data, loaded fresh from seed.json for each server.
using System.Text.Json;

namespace LadderServer;

public class Member
{
    public int Id { get; set; }
    public string UserName { get; set; }
    public string Password { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
    public string Phone { get; set; }
    public string SkillLevel { get; set; }
    public string TimeZoneId { get; set; }
    public bool Active { get; set; }
    public bool ReceiveEmails { get; set; }
    public bool ReceiveMatchProposals { get; set; }
    public List<PaymentProfile> PaymentProfiles { get; set; } = new();
    public string FullName => FirstName + " " + LastName;
}

/// <summary>A choice in a list the app shows, as its SelectListItem reads it.</summary>
public record SelectItem(string Text, string Value);

public class PaymentProfile
{
    public int Id { get; set; }
    public string Text { get; set; }
}

public class Ladder
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int LadderTypeId { get; set; }
    public string LadderStyle { get; set; }
    public bool IsIndividualLadder { get; set; }
    public bool IsClubLadder { get; set; }
    public double JoiningFeeAmount { get; set; }
    public List<string> Rules { get; set; } = new();
    public List<Location> Locations { get; set; } = new();
    public bool AllowPreferredLocation { get; set; }
    public int ChallengeRange { get; set; }
    public int MaxOpenChallenges { get; set; }
    public int MinSets { get; set; }
    public int MaxSets { get; set; }
    public bool AllowOneSetMatches { get; set; }
    public int MaximumIndividualWinsInSet { get; set; }
    public int MinimumIndividualGamesToWinSet { get; set; }
    public int WinningGameDifferential { get; set; }
    public List<string> AdminEmails { get; set; } = new();
    public string ClubPublishableKey { get; set; }

    /// <summary>Ladder types whose teams are two players who join together.</summary>
    public bool IsDoubles => LadderTypeId is 2 or 4 or 5 or 7;
}

public class Location
{
    public int Id { get; set; }
    public string Name { get; set; }
}

public class Team
{
    public int Id { get; set; }
    public int LadderId { get; set; }
    public List<int> MemberIds { get; set; } = new();
    public int Rank { get; set; }
    public bool OnLeave { get; set; }
    /// <summary>Challenges the team may still issue beyond the ladder's challenge range.</summary>
    public int WildcardsLeft { get; set; }
    /// <summary>A dropped team leaves the rankings; its played matches stay.</summary>
    public bool Dropped { get; set; }
}

public static class ChallengeStatus
{
    public const string Pending = "Pending";
    public const string Accepted = "Accepted";
    public const string Denied = "Denied";
    public const string Withdrawn = "Withdrawn";
    public const string Played = "Played";
    public const string Proposal = "Proposal";

    public static bool IsOpen(string status) => status == Pending || status == Accepted;
}

public class Challenge
{
    public int Id { get; set; }
    public int LadderId { get; set; }
    public int ChallengerTeamId { get; set; }
    public int? OpponentTeamId { get; set; }
    public string Status { get; set; }
    public DateTime? MatchDate { get; set; }
    public string LocationName { get; set; }
    /// <summary>Proposer first; on an individual ladder the partner, opponent and opponent's partner spots follow.</summary>
    public int? PartnerId { get; set; }
    public int? OpponentId { get; set; }
    public int? OpponentPartnerId { get; set; }
    public int? ProposerId { get; set; }
    public bool ShowEmail { get; set; }
}

public class Match
{
    public int Id { get; set; }
    public int LadderId { get; set; }
    public int WinnerTeamId { get; set; }
    public int LoserTeamId { get; set; }
    public int WinnerRank { get; set; }
    public int LoserRank { get; set; }
    public string Score { get; set; }
    public string Outcome { get; set; }
    public DateTime DatePlayed { get; set; }
}

public class Payment
{
    public int Id { get; set; }
    public int MemberId { get; set; }
    public int LadderId { get; set; }
    public double Amount { get; set; }
    public DateTime Date { get; set; }
    /// <summary>1 payment, 2 refund.</summary>
    public int TransactionType { get; set; }
    public string ChargeId { get; set; }
    public string Last4 { get; set; }
}

public class ClubData
{
    public List<Member> Members { get; set; } = new();
    public List<Ladder> Ladders { get; set; } = new();
    public List<Team> Teams { get; set; } = new();
    public List<Challenge> Challenges { get; set; } = new();
    public List<Match> Matches { get; set; } = new();
    public List<Payment> Payments { get; set; } = new();

    public static ClubData Load(string path) =>
        JsonSerializer.Deserialize<ClubData>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

    public Member Member(int id) => Members.First(m => m.Id == id);
    public Ladder Ladder(int id) => Ladders.FirstOrDefault(l => l.Id == id);
    public Team Team(int id) => Teams.FirstOrDefault(t => t.Id == id);

    /// <summary>The member's teams still on their ladders.</summary>
    public IEnumerable<Team> TeamsOf(Member member) => Teams.Where(t => !t.Dropped && t.MemberIds.Contains(member.Id));

    public Team TeamOn(Member member, int ladderId) => TeamsOf(member).FirstOrDefault(t => t.LadderId == ladderId);

    public string TeamName(Team team) => team == null ? "" : string.Join(" / ", team.MemberIds.Select(id => Member(id).FullName));

    public int NextId<T>(IEnumerable<T> items, Func<T, int> id) => items.Select(id).DefaultIfEmpty(0).Max() + 1;

    /// <summary>Open challenges that involve the member's teams.</summary>
    public IEnumerable<Challenge> OpenChallengesOf(Member member)
    {
        var teamIds = TeamsOf(member).Select(t => t.Id).ToHashSet();
        return Challenges.Where(c => ChallengeStatus.IsOpen(c.Status)
                                     && (teamIds.Contains(c.ChallengerTeamId) || (c.OpponentTeamId.HasValue && teamIds.Contains(c.OpponentTeamId.Value))));
    }

    /// <summary>Open proposals on the member's ladders that the member did not make and has no place in.</summary>
    public IEnumerable<Challenge> ProposalsFor(Member member)
    {
        var ladderIds = TeamsOf(member).Select(t => t.LadderId).ToHashSet();
        return Challenges.Where(c => c.Status == ChallengeStatus.Proposal && ladderIds.Contains(c.LadderId)
                                     && (!Ladder(c.LadderId).IsIndividualLadder || OpenSpots(c) > 0)
                                     && !Team(c.ChallengerTeamId).MemberIds.Contains(member.Id)
                                     && c.ProposerId != member.Id && c.PartnerId != member.Id
                                     && c.OpponentId != member.Id && c.OpponentPartnerId != member.Id);
    }

    /// <summary>The ladder's teams still on it, best rank first.</summary>
    public List<Team> Rankings(int ladderId) => Teams.Where(t => t.LadderId == ladderId && !t.Dropped).OrderBy(t => t.Rank).ToList();

    public int OpenChallengeCount(Team team) =>
        Challenges.Count(c => ChallengeStatus.IsOpen(c.Status) && (c.ChallengerTeamId == team.Id || c.OpponentTeamId == team.Id));

    /// <summary>The open challenge between two teams, either way round.</summary>
    public Challenge OpenChallengeBetween(Team a, Team b) =>
        Challenges.FirstOrDefault(c => ChallengeStatus.IsOpen(c.Status)
                                       && ((c.ChallengerTeamId == a.Id && c.OpponentTeamId == b.Id) || (c.ChallengerTeamId == b.Id && c.OpponentTeamId == a.Id)));

    /// <summary>
    /// Why my team may not challenge the other team; empty when it may. A team challenges teams
    /// ranked above it, up to the ladder's challenge range or further with a wildcard, while both
    /// are under the ladder's limit of open challenges and the other team is not on leave.
    /// </summary>
    public List<string> IneligibilityReasons(Team mine, Team other, out string eligibilityFlag)
    {
        var ladder = Ladder(mine.LadderId);
        var reasons = new List<string>();
        eligibilityFlag = "InRange";
        if (mine.Rank - other.Rank > ladder.ChallengeRange)
        {
            if (mine.WildcardsLeft > 0)
                eligibilityFlag = "Wildcard";
            else
                reasons.Add($"You may challenge up to {ladder.ChallengeRange} places above your rank.");
        }
        if (mine.OnLeave)
            reasons.Add("You are on temporary leave from this ladder.");
        if (other.OnLeave)
            reasons.Add(TeamName(other) + " is on temporary leave.");
        if (OpenChallengeCount(mine) >= ladder.MaxOpenChallenges)
            reasons.Add($"You already have {OpenChallengeCount(mine)} open challenge(s), the most this ladder allows.");
        if (OpenChallengeCount(other) >= ladder.MaxOpenChallenges)
            reasons.Add(TeamName(other) + " already has the most open challenges this ladder allows.");
        return reasons;
    }

    /// <summary>Moves every team ranked below the given rank up one place.</summary>
    public void CloseRanksBelow(int ladderId, int rank)
    {
        foreach (var team in Rankings(ladderId).Where(t => t.Rank > rank))
            team.Rank--;
    }

    public static int OpenSpots(Challenge proposal) =>
        new[] { proposal.PartnerId, proposal.OpponentId, proposal.OpponentPartnerId }.Count(id => id == null);

    public IEnumerable<Match> MatchesOf(Member member)
    {
        var teamIds = Teams.Where(t => t.MemberIds.Contains(member.Id)).Select(t => t.Id).ToHashSet();
        return Matches.Where(m => teamIds.Contains(m.WinnerTeamId) || teamIds.Contains(m.LoserTeamId));
    }
}
