using System;

namespace Meldabex.API.Models
{
    /// <summary>
    /// A comment under a news, gallery or video item. Rating is the sum of votes and may be
    /// negative.
    /// </summary>
    public class CommentModel
    {
        public string Id { get; set; }

        public string UserId { get; set; }

        public string Username { get; set; }

        public string UserAvatar { get; set; }

        public string Text { get; set; }

        public double Rating { get; set; }

        public DateTimeOffset PublicationDate { get; set; }
    }
}
