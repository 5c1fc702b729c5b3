// Stand-in for the club's REST server: the member's profile, payments and payment receipts.
using System.Globalization;
using System.Net;
using NodaTime;
using NodaTime.TimeZones;

namespace LadderServer;

public static class ProfileEndpoints
{
    static readonly string[] SkillLevels = { "", "2.5", "3.0", "3.5", "4.0", "4.5", "5.0" };

    /// <summary>The time zones a member may pick, by their IANA ids, with the offset they have now.</summary>
    static List<SelectItem> TimeZones()
    {
        var now = SystemClock.Instance.GetCurrentInstant();
        return TzdbDateTimeZoneSource.Default.ZoneLocations.Select(l => l.ZoneId).Distinct().OrderBy(id => id).Select(id =>
        {
            var offset = DateTimeZoneProviders.Tzdb[id].GetUtcOffset(now);
            return new SelectItem(id.Replace('_', ' ') + " (UTC" + offset.ToString("m", CultureInfo.InvariantCulture) + ")", id);
        }).ToList();
    }

    public class ProfileUpdate
    {
        public string UserName { get; set; }
        public string OldUserName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public bool ReceiveEmails { get; set; }
        public bool ReceiveMatchProposals { get; set; }
        public string SkillLevel { get; set; }
        public string TimeZoneId { get; set; }
    }

    public static void Map(WebApplication app, RouteGroupBuilder api)
    {
        api.MapGet("MyProfile/getMyProfile", (HttpContext context) =>
        {
            var member = context.Member();
            return ClubServer.Wrapped(new
            {
                member.UserName,
                OldUserName = member.UserName,
                member.Email,
                member.Phone,
                Password = (string)null,
                ConfirmPassword = (string)null,
                member.ReceiveEmails,
                member.ReceiveMatchProposals,
                member.SkillLevel,
                member.TimeZoneId,
                TimeZoneName = member.TimeZoneId,
                TimeZoneList = TimeZones()
            });
        });

        api.MapPost("MyProfile/updateMyProfile", (ProfileUpdate update, HttpContext context, ClubData data) =>
        {
            var member = context.Member();
            if (string.IsNullOrWhiteSpace(update.UserName))
                return ClubServer.Refused("A user name is required.");
            if (data.Members.Any(m => m != member && m.UserName.Equals(update.UserName, StringComparison.OrdinalIgnoreCase)))
                return ClubServer.Refused("The user name " + update.UserName + " is taken.");
            if (string.IsNullOrWhiteSpace(update.Email))
                return ClubServer.Refused("An e-mail address is required.");
            if (!string.IsNullOrEmpty(update.Password) && update.Password != update.ConfirmPassword)
                return ClubServer.Refused("The passwords do not match.");
            if (!SkillLevels.Contains(update.SkillLevel ?? ""))
                return ClubServer.Refused("That is not a USTA rating.");
            if (update.TimeZoneId != null && DateTimeZoneProviders.Tzdb.GetZoneOrNull(update.TimeZoneId) == null)
                return ClubServer.Refused("That is not a time zone.");
            member.UserName = update.UserName;
            member.Email = update.Email;
            member.Phone = update.Phone;
            member.ReceiveEmails = update.ReceiveEmails;
            member.ReceiveMatchProposals = update.ReceiveMatchProposals;
            member.SkillLevel = update.SkillLevel ?? "";
            member.TimeZoneId = update.TimeZoneId;
            if (!string.IsNullOrEmpty(update.Password))
                member.Password = update.Password;
            return ClubServer.Done("Your profile was saved.");
        });

        api.MapGet("Payment/GetAllPayments", (HttpContext context, ClubData data) =>
        {
            var member = context.Member();
            return ClubServer.Plain(data.Payments.Where(p => p.MemberId == member.Id).OrderByDescending(p => p.Date).Select(p => new
            {
                p.Id,
                p.TransactionType,
                p.Amount,
                p.Date,
                StripeChargeId = p.ChargeId,
                p.Last4,
                LadderName = data.Ladder(p.LadderId).Name,
                DateDisplay = p.Date.ToString("MMM d, yyyy", CultureInfo.InvariantCulture),
                AmountDisplay = (p.TransactionType == 2 ? "-" : "") + p.Amount.ToString("C2", CultureInfo.GetCultureInfo("en-US")),
                IsPaymentType = p.TransactionType == 1,
                ShowReceiptUrl = p.TransactionType == 1,
                TransactionTypeDisplay = p.TransactionType == 1 ? "Payment" : "Refund",
                Last4CreditCardWithDots = p.Last4 == null ? null : "•••• " + p.Last4,
                p.LadderId,
                IsRefunded = data.Payments.Any(r => r.TransactionType == 2 && r.ChargeId == p.ChargeId),
                PlayerId = member.Id
            }).ToList());
        });

        api.MapGet("Payment/GetReceiptUrl", (string stripeChargeId, HttpContext context, ClubData data) =>
        {
            var member = context.Member();
            if (!data.Payments.Any(p => p.MemberId == member.Id && p.ChargeId == stripeChargeId))
                return ClubServer.Refused("There is no such payment of yours.");
            var request = context.Request;
            return ClubServer.Plain($"{request.Scheme}://{request.Host}/receipts/{Uri.EscapeDataString(stripeChargeId)}");
        });

        // The receipt itself, at the address GetReceiptUrl gives; like a payment processor's
        // receipt link, the charge id in the address is what opens it.
        app.MapGet("/receipts/{chargeId}", (string chargeId, ClubData data) =>
        {
            var charges = data.Payments.Where(p => p.ChargeId == chargeId).ToList();
            if (charges.Count == 0)
                return Results.NotFound();
            var lines = charges.Select(p => $"<li>{(p.TransactionType == 1 ? "Payment" : "Refund")} {p.Date:yyyy-MM-dd}: {WebUtility.HtmlEncode(data.Ladder(p.LadderId).Name)} {p.Amount.ToString("C2", CultureInfo.GetCultureInfo("en-US"))}</li>");
            var member = data.Member(charges[0].MemberId);
            return Results.Content($"<html><body><h1>Receipt {WebUtility.HtmlEncode(chargeId)}</h1><p>{WebUtility.HtmlEncode(member.FullName)}</p><ul>{string.Concat(lines)}</ul></body></html>", "text/html");
        });
    }
}
