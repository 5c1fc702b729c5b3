// Stand-in for the club's REST server: the ladders a member may join, and joining one, free or
// with a fee. Charging a card is a billing stand-in: it declines unless a test's own call sets
// ApproveCharges.
namespace LadderServer;

public static class JoinEndpoints
{
    /// <summary>Set only by a test's own call; no setting, argument or seed entry approves a charge.</summary>
    public static bool ApproveCharges { get; set; }

    public static void Map(RouteGroupBuilder api)
    {
        api.MapGet("joinladder/GetLaddersToJoin", (HttpContext context, ClubData data) =>
        {
            var member = context.Member();
            var profiles = member.PaymentProfiles.Select(p => new SelectItem(p.Text, p.Id.ToString())).Append(new SelectItem("New card", "-1")).ToList();
            return ClubServer.Plain(data.Ladders.Where(l => data.TeamOn(member, l.Id) == null).Select(ladder => new
            {
                ladder.Id,
                ladder.Name,
                ladder.LadderStyle,
                ladder.LadderTypeId,
                IsPaymentRequired = ladder.JoiningFeeAmount > 0,
                ladder.JoiningFeeAmount,
                IsMultiTeamLeague = ladder.IsDoubles,
                PaymentProfileId = member.PaymentProfiles.Select(p => (int?)p.Id).FirstOrDefault() ?? -1,
                IsPlayerHasAnyPaymentProfiles = member.PaymentProfiles.Any(),
                PlayerPaymentProfileSelectListItems = profiles,
                PlayerPaymentProfile = new { member.FirstName, member.LastName, member.Email },
                Players = ladder.IsDoubles ? Partners(data, member, ladder.Id) : new List<SelectItem>(),
                PartnerId = (int?)null,
                SaveForFuture = false,
                ladder.ClubPublishableKey
            }).ToList());
        });

        api.MapPost("joinladder/JoinLadder", (int ladderId, string partnerId, HttpContext context, ClubData data) =>
        {
            var ladder = data.Ladder(ladderId);
            if (ladder == null)
                return ClubServer.Refused("There is no such ladder.");
            if (ladder.JoiningFeeAmount > 0)
                return ClubServer.Refused("This ladder has a joining fee.");
            return Join(data, context.Member(), ladder, int.TryParse(partnerId, out var partner) ? partner : null);
        });

        api.MapPost("joinladder/JoinLadderWithFee", (JoinWithFee body, HttpContext context, ClubData data) =>
        {
            var member = context.Member();
            var ladder = data.Ladder(body.LadderId);
            if (ladder == null)
                return ClubServer.Refused("There is no such ladder.");
            var profile = member.PaymentProfiles.FirstOrDefault(p => p.Id == body.PaymentProfileId);
            if (profile == null && string.IsNullOrEmpty(body.CardToken))
                return ClubServer.Refused("Choose a saved card or enter a new one.");
            var refusal = Refusal(data, member, ladder, body.PartnerId);
            if (refusal != null)
                return ClubServer.Refused(refusal);
            if (!ApproveCharges)
                return ClubServer.Refused("Your card was declined.");
            if (profile == null && body.SaveForFuture)
                member.PaymentProfiles.Add(new PaymentProfile { Id = data.NextId(data.Members.SelectMany(m => m.PaymentProfiles), p => p.Id), Text = "Card saved " + DateTime.Today.ToString("yyyy-MM-dd") });
            data.Payments.Add(new Payment
            {
                Id = data.NextId(data.Payments, p => p.Id),
                MemberId = member.Id,
                LadderId = ladder.Id,
                Amount = ladder.JoiningFeeAmount,
                Date = DateTime.Now,
                TransactionType = 1,
                ChargeId = "ch_" + Guid.NewGuid().ToString("N"),
                Last4 = profile?.Text.Split(' ').Last()
            });
            return Join(data, member, ladder, body.PartnerId);
        });
    }

    public class JoinWithFee
    {
        public int LadderId { get; set; }
        public int? PartnerId { get; set; }
        public int? PaymentProfileId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string CardToken { get; set; }
        public bool SaveForFuture { get; set; }
    }

    /// <summary>Active members who are not on the ladder and could join it with the member.</summary>
    static List<SelectItem> Partners(ClubData data, Member member, int ladderId) =>
        data.Members.Where(m => m.Id != member.Id && m.Active && data.TeamOn(m, ladderId) == null)
            .Select(m => new SelectItem(m.FullName, m.Id.ToString())).ToList();

    static string Refusal(ClubData data, Member member, Ladder ladder, int? partnerId)
    {
        if (data.TeamOn(member, ladder.Id) != null)
            return "You are already on " + ladder.Name + ".";
        if (ladder.IsDoubles && partnerId == null)
            return "Choose a partner to join " + ladder.Name + ".";
        if (partnerId != null && (!ladder.IsDoubles || Partners(data, member, ladder.Id).All(p => p.Value != partnerId.ToString())))
            return "That partner cannot join " + ladder.Name + " with you.";
        return null;
    }

    /// <summary>Adds the member's team, with the partner on doubles ladders, at the bottom of the ladder.</summary>
    static IResult Join(ClubData data, Member member, Ladder ladder, int? partnerId)
    {
        var refusal = Refusal(data, member, ladder, partnerId);
        if (refusal != null)
            return ClubServer.Refused(refusal);
        var team = new Team
        {
            Id = data.NextId(data.Teams, t => t.Id),
            LadderId = ladder.Id,
            MemberIds = partnerId == null ? new List<int> { member.Id } : new List<int> { member.Id, partnerId.Value },
            Rank = data.Rankings(ladder.Id).Count + 1
        };
        data.Teams.Add(team);
        return ClubServer.Plain(new { team.Rank }, "You joined " + ladder.Name + " at rank " + team.Rank + ".");
    }
}
