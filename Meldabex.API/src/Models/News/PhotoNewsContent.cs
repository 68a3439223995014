using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// The photos, tags and caption of a gallery.
    /// </summary>
    public class PhotoNewsContent
    {
        public string Author { get; set; }

        public string Description { get; set; }

        public List<Tag> Tags { get; set; }

        public List<Image> Photos { get; set; }
    }
}
