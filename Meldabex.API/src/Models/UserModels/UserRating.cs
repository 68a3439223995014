namespace Meldabex.API.Models
{
    /// <summary>
    /// A user's rating: Value together with the up and down votes it is made of.
    /// </summary>
    public class UserRating
    {
        public int Value { get; set; }

        public int Upvotes { get; set; }

        public int Downvotes { get; set; }
    }
}
