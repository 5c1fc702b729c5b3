/*
 * Describes one pending challenge as sent for display: ids, ready-made strings, and flags that
 * choose which blocks and buttons show. Three computed properties turn the contact fields and the
 * report-score flag into colours and a layout position for binding. They are marked JsonIgnore, so
 * Json.NET neither reads nor writes them.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace DaltaFen.Models.ApiModels.MyChallenges
{
    public class MyChallengesDto
    {
        public int ChallengeId { get; set; }
        public int LadderId { get; set; }
        public int LadderTypeId { get; set; }
        public string LadderName { get; set; }
        public bool IsIndividualLadder { get; set; }
        public bool IsDoubleLadder { get; set; }
        /// <summary>
        /// OpponentDisplay, OpponentsDisplay and TeamOpponentName arrive already formatted, and
        /// nothing here builds or joins them.
        /// </summary>
        public string OpponentDisplay { get; set; }
        public string PartnerDisplay { get; set; }
        public string OpponentsDisplay { get; set; }
        public string TeamOpponentName { get; set; }
        public string StatusDisplay { get; set; }
        public bool IsDescriptionBlockVisible { get; set; }
        public string DescriptionLabelDisplay { get; set; }
        public string DescriptionValueDisplay { get; set; }
        public bool IsLocationDisplayVisible { get; set; }
        public string LocationDisplay { get; set; }
        public bool IsForfeitsOnDisplayVisible { get; set; }
        public string ForfeitsOnDisplay { get; set; }
        /// <summary>
        /// The Display...Button flags arrive already decided in the data. Of these,
        /// WithdrawButtonPosition reads only DisplayReportScoreButton.
        /// </summary>
        public bool DisplayAcceptDenyButtons { get; set; }
        public bool DisplayReportScoreButton { get; set; }
        public bool DisplayWithdrawChallengeButton { get; set; }
        public bool DisplayWithdrawChallengeFromOpponentButton { get; set; }
        public string PartnerEmail { get; set; }
        public string PartnerPhone { get; set; }
        /// <summary>
        /// These four fields decide OpponentTextColor. If all four are null or empty, the
        /// concatenation is empty and the name stays black; one non-empty phone number is enough to
        /// turn it blue.
        /// </summary>
        public string TeamOpponentEmailDisplay { get; set; }
        public string TeamOpponentPhoneDisplay { get; set; }
        public string Team2OpponentEmailDisplay { get; set; }
        public string Team2OpponentPhoneDisplay { get; set; }

        /// <summary>Names with contact details to open are shown in the link colour.</summary>
        [JsonIgnore]
        public Color OpponentTextColor =>
            string.IsNullOrEmpty(TeamOpponentEmailDisplay + TeamOpponentPhoneDisplay + Team2OpponentEmailDisplay + Team2OpponentPhoneDisplay)
                ? Color.Black : Color.FromHex("#1565C0");

        /// <summary>
        /// Concatenation treats null as empty. For example, a null email and an empty phone give
        /// "", which means black, while any non-empty email or phone gives blue.
        /// </summary>
        [JsonIgnore]
        public Color PartnerTextColor => string.IsNullOrEmpty(PartnerEmail + PartnerPhone) ? Color.Black : Color.FromHex("#1565C0");

        /// <summary>A withdraw button shares its row with REPORT SCORE, so it moves aside when that shows.</summary>
        [JsonIgnore]
        public LayoutOptions WithdrawButtonPosition => DisplayReportScoreButton ? LayoutOptions.End : LayoutOptions.Center;
    }
}
