/*
 * Card value plus its type, read from the "Value" and "OPTIMAL_CARD_TYPE" keys.
 */
using Newtonsoft.Json;

namespace Meldabex.API.Models.UserModels
{
    public sealed class OptimalCard
    {
        [JsonProperty("Value")]
        public string? Value { get; set; }

        [JsonProperty("OPTIMAL_CARD_TYPE")]
        public OptimalCardType OptimalCardType { get; set; }
    }
}
