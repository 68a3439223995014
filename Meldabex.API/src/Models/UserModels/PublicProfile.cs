using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// Another user's public profile, loaded by nickname.
    /// </summary>
    public class PublicProfile
    {
        public string Id { get; set; }

        public string Nickname { get; set; }

        public string PhotoUrl { get; set; }

        public string City { get; set; }

        public UserRating Rating { get; set; }

        public List<SocialLink> Socials { get; set; }
    }
}
