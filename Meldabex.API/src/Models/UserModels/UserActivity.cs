using System;

namespace Meldabex.API.Models
{
    /// <summary>
    /// One entry of the user's activity feed (a comment and what it got).
    /// </summary>
    public class UserActivity
    {
        public string ActivityDescription { get; set; }

        public string Text { get; set; }

        public DateTimeOffset PublicationDate { get; set; }

        public double Rating { get; set; }

        public int Replies { get; set; }
    }
}
