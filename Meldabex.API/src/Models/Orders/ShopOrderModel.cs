/*
 * Maps a shop order from snake_case JSON keys onto properties. Every value except Cancelled is
 * kept as a string, so prices and the payment flag arrive unparsed. Delivery price and payment
 * link are the only members annotated as nullable.
 */
using Newtonsoft.Json;

namespace Meldabex.API.Models.Orders
{
    public sealed class ShopOrderModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("date_insert")]
        public string DateInsert { get; set; }

        [JsonProperty("price")]
        public string Price { get; set; }

        [JsonProperty("price_delivery")]
        public string? PriceDelivery { get; set; }

        /// <summary>
        /// The JSON key is spelled "payed" while the property is Paid, so binding depends on this
        /// attribute and not on the property name.
        /// </summary>
        [JsonProperty("payed")]
        public string Paid { get; set; }

        [JsonProperty("track")]
        public string Track { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("cancelled")]
        public bool Cancelled { get; set; }

        [JsonProperty("pay_system")]
        public string PaySystem { get; set; }

        [JsonProperty("delivery")]
        public string Delivery { get; set; }

        [JsonProperty("pay_link")]
        public string? PayLink { get; set; }
    }
}
