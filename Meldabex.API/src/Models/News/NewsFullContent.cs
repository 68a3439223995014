namespace Meldabex.API.Models
{
    /// <summary>
    /// A news item together with its body, as loaded by id (for example from a deeplink).
    /// </summary>
    public class NewsFullContent : News
    {
        public string Text { get; set; }

        public string ContentPreviewPhotoUrl { get; set; }

        public string ContentPreviewPhotoUrlAuthor { get; set; }
    }
}
