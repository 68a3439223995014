/*
 * Holds the card's passes, two discount strings and an optimal card. GetDefaultAbon picks the pass
 * used as the default.
 */
using Newtonsoft.Json;
using System.Linq;

namespace Meldabex.API.Models.UserModels
{
    public sealed class UserCardBP
    {
        [JsonProperty("ABONS")]
        public UserCardAbons? Abons { get; set; }

        [JsonProperty("DISCOUNT_B")]
        public string? DiscountB { get; set; }

        [JsonProperty("DISCOUNT_F")]
        public string? DiscountF { get; set; }

        [JsonProperty("OPTIMAL_CARD")]
        public OptimalCard? OptimalCard { get; set; }

        /// <summary>
        /// Returns the first pass whose kind is Football and zone is Adult, in list order. It
        /// returns null when Abons or its list is null, when the list is empty, or when no pass
        /// matches.
        /// </summary>
        public UserCardAbonModel? GetDefaultAbon()
        {
            var abons = this.Abons?.Abons;
            
            return (abons is not null && abons.Any()) ? 
                abons?.FirstOrDefault(x => x.AbonKind == AbonKind.Football && x.AbonZone == AbonZone.Adult) : null;
        }
    }
}
