namespace Meldabex.API.Models
{
    /// <summary>
    /// A user's mark for one player in the best-player vote.
    /// </summary>
    public class Answer
    {
        public string Id { get; set; }

        public float UserRating { get; set; }
    }
}
