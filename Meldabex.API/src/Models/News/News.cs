using System;

namespace Meldabex.API.Models
{
    /// <summary>
    /// A news feed item. Type decides how it opens: native text in the reader, photo and video
    /// through GalleryID, the other kinds by WebUrl.
    /// </summary>
    public class News
    {
        public string ID { get; set; }

        public NewsType Type { get; set; }

        public string Glyph { get; set; }

        public DateTimeOffset PublicationDate { get; set; }

        public string CategoryName { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string WebUrl { get; set; }

        public string PreviewPhotoUrl { get; set; }

        public string Author { get; set; }

        public string GalleryID { get; set; }

        /// <summary>
        /// Id under which the item's comments are kept.
        /// </summary>
        public string CommentsId { get; set; }

        /// <summary>
        /// For a match's news: whether it was published before, during or after the game.
        /// </summary>
        public ActionStatus ActionStatus { get; set; }
    }
}
