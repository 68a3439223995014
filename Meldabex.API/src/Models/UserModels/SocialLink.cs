namespace Meldabex.API.Models
{
    /// <summary>
    /// A link to a user's page in a social network, shown on the public profile.
    /// </summary>
    public class SocialLink
    {
        public SocialType SocialType { get; set; }

        public string SocialUrl { get; set; }
    }
}
