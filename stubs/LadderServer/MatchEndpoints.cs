// Stand-in for the club's REST server: open match proposals and their spots, the matches played
// on the member's ladders, and the member's own results.
using System.Globalization;
using System.Text.RegularExpressions;

namespace LadderServer;

public static class MatchEndpoints
{
    static string Display(DateTime date) => date.ToString("ddd, MMM d, yyyy h:mm tt", CultureInfo.InvariantCulture);

    public static void Map(RouteGroupBuilder api)
    {
        api.MapGet("MatchProposals/GetMatchProposals", (HttpContext context, ClubData data) =>
        {
            var member = context.Member();
            return ClubServer.Plain(data.ProposalsFor(member).OrderBy(p => p.MatchDate).Select(p =>
            {
                var ladder = data.Ladder(p.LadderId);
                return new
                {
                    ChallengeId = p.Id,
                    TeamId = data.TeamOn(member, p.LadderId).Id,
                    Challenger = p.ProposerId.HasValue ? data.Member(p.ProposerId.Value).FullName : data.TeamName(data.Team(p.ChallengerTeamId)),
                    Ladder = ladder.Name,
                    ProposalDateTime = p.MatchDate.HasValue ? Display(p.MatchDate.Value) : "",
                    ladder.IsIndividualLadder,
                    Location = p.LocationName,
                    OpenSlots = ClubData.OpenSpots(p)
                };
            }).ToList());
        });

        api.MapPost("MatchProposals/AcceptProposal", (int challengeId, int teamId, HttpContext context, ClubData data) =>
        {
            var proposal = data.ProposalsFor(context.Member()).FirstOrDefault(p => p.Id == challengeId);
            var team = data.TeamsOf(context.Member()).FirstOrDefault(t => t.Id == teamId);
            if (proposal == null || team == null || team.LadderId != proposal.LadderId || data.Ladder(proposal.LadderId).IsIndividualLadder)
                return ClubServer.Refused("This proposal is no longer open to you.");
            proposal.OpponentTeamId = team.Id;
            proposal.Status = ChallengeStatus.Accepted;
            return ClubServer.Done("Proposal accepted.");
        });

        api.MapGet("MatchProposals/GetAcceptMatchProposals", (int challengeId, HttpContext context, ClubData data) =>
        {
            var member = context.Member();
            var proposal = data.Challenges.FirstOrDefault(c => c.Id == challengeId && c.Status == ChallengeStatus.Proposal);
            if (proposal == null)
                return ClubServer.Refused("This proposal is no longer open.");
            string Name(int? id) => id.HasValue ? data.Member(id.Value).FullName : null;
            var organizer = proposal.ProposerId ?? data.Team(proposal.ChallengerTeamId).MemberIds[0];
            var taken = new[] { organizer, proposal.PartnerId, proposal.OpponentId, proposal.OpponentPartnerId }.Contains(member.Id);
            return ClubServer.Plain(new
            {
                ChallengeId = proposal.Id,
                TeamId = proposal.ChallengerTeamId,
                proposal.PartnerId,
                OppId = proposal.OpponentId,
                OppPartnerId = proposal.OpponentPartnerId,
                MatchDate = proposal.MatchDate ?? DateTime.MinValue,
                LadderName = data.Ladder(proposal.LadderId).Name,
                OrganizerName = Name(organizer),
                PartnerName = Name(proposal.PartnerId),
                OppName = Name(proposal.OpponentId),
                OppPartnerName = Name(proposal.OpponentPartnerId),
                ShowDetails = taken,
                MatchDateDisplay = proposal.MatchDate.HasValue ? Display(proposal.MatchDate.Value) : ""
            });
        });

        api.MapPost("MatchProposals/AcceptMatchProposals", (int challengeId, int spotInt, HttpContext context, ClubData data) =>
        {
            var member = context.Member();
            var proposal = data.ProposalsFor(member).FirstOrDefault(p => p.Id == challengeId && data.Ladder(p.LadderId).IsIndividualLadder);
            if (proposal == null)
                return ClubServer.Refused("This proposal is no longer open to you.");
            switch (spotInt)
            {
                case 0 when proposal.PartnerId == null:
                    proposal.PartnerId = member.Id;
                    break;
                case 1 when proposal.OpponentId == null:
                    proposal.OpponentId = member.Id;
                    break;
                case 2 when proposal.OpponentPartnerId == null:
                    proposal.OpponentPartnerId = member.Id;
                    break;
                default:
                    return ClubServer.Refused("That spot is already taken.");
            }
            return ClubServer.Done("Your spot is reserved.");
        });

        api.MapGet("AllMatches/getAllMatches", (HttpContext context, ClubData data) =>
            ClubServer.Wrapped(data.TeamsOf(context.Member()).Select(t => data.Ladder(t.LadderId)).Select(ladder => new
            {
                LadderId = ladder.Id,
                LadderName = ladder.Name,
                LadderMatchesCount = data.Matches.Count(m => m.LadderId == ladder.Id)
            }).ToList()));

        api.MapGet("AllMatches/GetAllLadderMatches", (int ladderId, ClubData data) =>
        {
            var ladder = data.Ladder(ladderId);
            if (ladder == null)
                return ClubServer.Refused("There is no such ladder.");
            return ClubServer.Wrapped(data.Matches.Where(m => m.LadderId == ladderId).OrderByDescending(m => m.DatePlayed).Select(m => new
            {
                DatePlayedDisplay = Display(m.DatePlayed),
                LadderName = ladder.Name,
                ladder.LadderStyle,
                Rank = m.WinnerRank,
                OppRank = m.LoserRank,
                TeamId = m.WinnerTeamId,
                TeamName = data.TeamName(data.Team(m.WinnerTeamId)),
                TeamOpponentId = m.LoserTeamId,
                TeamOpponentName = data.TeamName(data.Team(m.LoserTeamId)),
                Result = m.Score,
                IsIndividualDouble = false
            }).ToList());
        });

        api.MapGet("RecentMatches/getPlayerRecentMatches", (HttpContext context, ClubData data) =>
        {
            var member = context.Member();
            return ClubServer.Wrapped(data.MatchesOf(member).OrderByDescending(m => m.DatePlayed).Select(m =>
            {
                var won = data.Team(m.WinnerTeamId).MemberIds.Contains(member.Id);
                // The winner, ranked below the loser before the match, took the loser's place.
                var moved = m.WinnerRank > m.LoserRank;
                return new
                {
                    LadderName = data.Ladder(m.LadderId).Name,
                    DatePlayedDisplay = Display(m.DatePlayed),
                    OpponentDisplay = data.TeamName(data.Team(won ? m.LoserTeamId : m.WinnerTeamId)),
                    PlayerWinMatch = won,
                    ScoreDisplay = won ? m.Score : Regex.Replace(m.Score, @"(\d+)-(\d+)", "$2-$1"),
                    ArrowRankFontAwesome = !moved ? "\uf068" : won ? "\uf062" : "\uf063",
                    FontAwesomeColor = !moved ? "#868181" : won ? "#2E7D32" : "#C62828"
                };
            }).ToList());
        });
    }
}
