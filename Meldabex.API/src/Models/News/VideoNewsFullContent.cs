using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// A video item together with its content, as loaded by id.
    /// </summary>
    public class VideoNewsFullContent : VideoNews
    {
        public List<Tag> Tags { get; set; }

        public string VideoUrl { get; set; }
    }
}
