namespace Meldabex.API.Models
{
    /// <summary>
    /// A goal scorer as listed under the score; Minute is display text, e.g. "45+2".
    /// </summary>
    public class ScorePlayer
    {
        public string Minute { get; set; }

        public string Surname { get; set; }
    }
}
