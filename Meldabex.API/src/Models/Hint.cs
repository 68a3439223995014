namespace Meldabex.API.Models
{
    /// <summary>
    /// A tip on the at-the-match screen; a tap opens Deeplink when set, otherwise WebUrl.
    /// </summary>
    public class Hint
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string Deeplink { get; set; }

        public string WebUrl { get; set; }
    }
}
