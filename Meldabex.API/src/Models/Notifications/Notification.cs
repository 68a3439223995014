using System;

namespace Meldabex.API.Models
{
    /// <summary>
    /// A message in the user's notification centre. It opens Deeplink when set, otherwise WebUrl.
    /// </summary>
    public class Notification
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public DateTimeOffset PublicationDate { get; set; }

        public string PreviewPhotoUrl { get; set; }

        public string WebUrl { get; set; }

        public string Deeplink { get; set; }

        public string HtmlContent { get; set; }

        public bool Read { get; set; }
    }
}
