namespace Meldabex.API.Models
{
    /// <summary>
    /// An event of the match center feed; the numbers are null when the server leaves them out.
    /// </summary>
    public class MatchEvent
    {
        public EventType EventType { get; set; }

        /// <summary>
        /// Whether the event came before, during or after the game.
        /// </summary>
        public ActionStatus ActionStatus { get; set; }

        public bool IsOurTeam { get; set; }

        public int? Minute { get; set; }

        public int? AdditionalMinutes { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public string Icon { get; set; }

        public int? PlayerNumber { get; set; }

        public int? SubPlayerNumber { get; set; }

        public string PlayerPhoto { get; set; }

        public string ImageUrl { get; set; }

        public string HrefLink { get; set; }

        public MatchEventScore Score { get; set; }

        public bool ShowOnTimeline { get; set; }

        public SocialNetworkEventData SocialNetworkData { get; set; }
    }
}
