/*
 * Describes one podcast episode. The JSON key "Icon" binds to IconBase64 and "DateTime" binds to
 * Date, which stays an unparsed string. It also holds links, a duration in seconds, an optional
 * list of timeline entries and the owning podcast id.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Meldabex.API.Models.Podcasts
{
    public class Episode
    {
        public int Id { get; set; }

        public string Title { get; set; }
        
        public string? PodcastTitle { get; set; }

        [JsonProperty("Icon")]
        public string? IconBase64 { get; set; }

        [JsonProperty("DateTime")]
        public string Date { get; set; }

        public string? PlayerLink { get; set; }

        public string? ShareLink { get; set; }

        public List<EpisodeTimeLine>? TimeLine { get; set; }

        public int DurationInSeconds { get; set; }

        public string? Description { get; set; }

        /// <summary>
        /// Nullable, so a missing value stays null instead of reading as false.
        /// </summary>
        public bool? IsInSelectedList { get; set; }

        public int PodcastId { get; set; }
    }
}
