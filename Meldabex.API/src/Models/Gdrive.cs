namespace Meldabex.API.Models
{
    /// <summary>
    /// The best-player vote of a finished match: the leading player and the page to vote on.
    /// </summary>
    public class Gdrive
    {
        public string PlayerName { get; set; }

        public string VoteUrl { get; set; }
    }
}
