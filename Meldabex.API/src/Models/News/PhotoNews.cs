namespace Meldabex.API.Models
{
    /// <summary>
    /// A photo gallery item of the news feed.
    /// </summary>
    public class PhotoNews : News
    {
        /// <summary>
        /// Null when the feed sends no count.
        /// </summary>
        public int? CommentsCount { get; set; }

        public int ViewsCount { get; set; }
    }
}
