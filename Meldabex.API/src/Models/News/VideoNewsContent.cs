using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// The video address, tags and caption of a video item.
    /// </summary>
    public class VideoNewsContent
    {
        public string Author { get; set; }

        public string Description { get; set; }

        public List<Tag> Tags { get; set; }

        public string VideoUrl { get; set; }
    }
}
