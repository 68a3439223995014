namespace Meldabex.API.Models
{
    /// <summary>
    /// A new comment on the content with ContentId of kind ContentType.
    /// </summary>
    public class CommentPostModel
    {
        public string ContentId { get; set; }

        public CommentContentType ContentType { get; set; }

        public string Text { get; set; }
    }
}
