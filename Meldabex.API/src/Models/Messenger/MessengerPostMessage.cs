namespace Meldabex.API.Models
{
    /// <summary>
    /// A new chat message; ResponseTo is the id of the message answered, or null.
    /// </summary>
    public class MessengerPostMessage
    {
        public string MatchId { get; set; }

        public string Text { get; set; }

        public string ResponseTo { get; set; }
    }
}
