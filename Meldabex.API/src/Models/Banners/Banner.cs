using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// A banner of the main screen. A tap opens Deeplink when set, otherwise ExternalLink; Links
    /// are extra buttons on the banner.
    /// </summary>
    public class Banner
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string ImageUrl { get; set; }

        public string Deeplink { get; set; }

        public string ExternalLink { get; set; }

        public List<BannerLink> Links { get; set; }
    }
}
