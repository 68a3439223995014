using System.Collections.Generic;
using Meldabex.API.Models.Podcasts;

namespace Meldabex.API.Models
{
    /// <summary>
    /// One page of search results, by kind. Media holds photo galleries and videos; their Type
    /// tells which.
    /// </summary>
    public class SearchResult
    {
        public List<News> News { get; set; }

        public List<VideoNews> Media { get; set; }

        public List<Match> Matches { get; set; }

        public List<Episode> PodcastsEpisodes { get; set; }

        public List<TeamPlayer> Players { get; set; }

        public List<TeamPlayer> Coaches { get; set; }
    }
}
