/*
 * Describes one podcast. The JSON keys "PodcastId" and "Icon" map onto Id and IconBase64. Episodes
 * optionally holds its nested Episode items.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Meldabex.API.Models.Podcasts
{
    public class Podcast
    {
        [JsonProperty("PodcastId")]
        public int Id { get; set; }

        public string? CategoryId { get; set; }

        public string Title { get; set; }

        [JsonProperty("Icon")]
        public string IconBase64 { get; set; }

        public List<Episode>? Episodes { get; set; }

        public string? Description { get; set; }
    }
}
