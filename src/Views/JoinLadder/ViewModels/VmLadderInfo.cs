using System.Collections.Generic;
using Newtonsoft.Json;
using DaltaFen.Code.Constants;

namespace DaltaFen.Views.JoinLadder.ViewModels
{
    public class VmLadderInfo
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("isJoined")]
        public bool IsJoined { get; set; }

        [JsonProperty("joiningFeeAmount")]
        public decimal? JoiningFeeAmount { get; set; }

        /// <summary>
        /// Getter-only, so an incoming value is ignored. It is empty for a null, zero or negative
        /// fee; otherwise it gives the fee in AUD after "Joining Fee: ".
        /// </summary>
        [JsonProperty("joiningFeeAmountWithLabelDisplay")]
        public string JoiningFeeAmountWithLabelDisplay => this.JoiningFeeAmount == null || this.JoiningFeeAmount <= 0
            ? ""
            : $"Joining Fee: {SharedMethods.GetFormattedCurrency("AUD", (decimal) this.JoiningFeeAmount)}";

        /// <summary>
        /// Set independently of the fee amount, and it alone decides the payment route and the fee
        /// label's visibility.
        /// </summary>
        [JsonProperty("isPaymentRequired")]
        public bool IsPaymentRequired { get; set; }

        [JsonProperty("ladderTypeId")]
        public int LadderTypeId { get; set; }

        [JsonProperty("players")]
        public List<SelectListItem> Players { get; set; }
    }
}
