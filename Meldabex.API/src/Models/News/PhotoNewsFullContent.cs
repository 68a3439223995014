using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// A gallery item together with its content, as loaded by id.
    /// </summary>
    public class PhotoNewsFullContent : PhotoNews
    {
        public List<Tag> Tags { get; set; }

        public List<Image> Photos { get; set; }
    }
}
