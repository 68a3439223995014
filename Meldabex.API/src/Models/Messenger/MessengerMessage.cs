using System;

namespace Meldabex.API.Models
{
    /// <summary>
    /// A message in a match chat. UserOnMatch marks a writer who is at the stadium.
    /// </summary>
    public class MessengerMessage
    {
        public string Id { get; set; }

        public string Username { get; set; }

        public string PhotoUrl { get; set; }

        public string Text { get; set; }

        public bool UserOnMatch { get; set; }

        public DateTimeOffset PublicationDate { get; set; }
    }
}
