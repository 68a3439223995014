/*
 * Response with a success flag and a message that is read through UserCardMessageConvertor.
 */
using Newtonsoft.Json;
using Meldabex.API.Utils;

namespace Meldabex.API.Models.UserModels
{
    public sealed class UserCardModel
    {
        [JsonProperty("success")]
        public bool Success { get; set; }

        [JsonConverter(typeof(UserCardMessageConvertor))]
        public UserCardMessage Message { get; set; }
    }
}
