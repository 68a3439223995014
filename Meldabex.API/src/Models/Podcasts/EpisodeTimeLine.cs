/*
 * One timeline entry, where the JSON key "description" is bound to Title and time stays as text.
 */
using Newtonsoft.Json;

namespace Meldabex.API.Models.Podcasts
{
    public class EpisodeTimeLine
    {
        [JsonProperty("time")]
        public string Time { get; set; }

        [JsonProperty("description")]
        public string? Title { get; set; }
    }
}
