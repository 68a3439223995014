namespace Meldabex.API.Models
{
    /// <summary>
    /// Body of a text news item: Text is the article HTML.
    /// </summary>
    public class NewsContent
    {
        public string Text { get; set; }

        public string ContentPreviewPhotoUrl { get; set; }

        public string ContentPreviewPhotoUrlAuthor { get; set; }
    }
}
