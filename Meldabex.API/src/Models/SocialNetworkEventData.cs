/*
 * Carries a post's profile, text, photo, counts, icons and share link as ready values; nothing is
 * parsed here.
 */
namespace Meldabex.API.Models
{
    /// <summary>
    /// A social network post shown as a match center event.
    /// </summary>
    public class SocialNetworkEventData
    {
        public string ProfileName { get; set; }

        public string ProfileNikname { get; set; }

        public string ProfilePhotoUrl { get; set; }

        /// <summary>
        /// Kept as text rather than as a DateTimeOffset like other dates, so it is shown as
        /// received.
        /// </summary>
        public string PublicationDate { get; set; }

        public string Description { get; set; }

        public string PublicationPhotoUrl { get; set; }

        public int LikeCount { get; set; }

        public int RetweetCount { get; set; }

        public string SocialNetworkIconBase64 { get; set; }

        public string ConfirmationIconBase64 { get; set; }

        public string ShareLink { get; set; }
    }
}
