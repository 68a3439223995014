namespace Meldabex.API.Models
{
    /// <summary>
    /// Whether the app may ask the user for a store review.
    /// </summary>
    public class ReviewInfo
    {
        public bool Active { get; set; }
    }
}
