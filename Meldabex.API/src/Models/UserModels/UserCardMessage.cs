/*
 * Wraps the card data found under the "BP" key.
 */
using Newtonsoft.Json;

namespace Meldabex.API.Models.UserModels
{
    public sealed class UserCardMessage
    {
        [JsonProperty("BP")]
        public UserCardBP BP { get; set; }
    }
}
