namespace Meldabex.API.Models
{
    /// <summary>
    /// A post from a match's social feed (Twitter, Instagram or Swarm); each feed uses some of
    /// the fields.
    /// </summary>
    public class SocialContent
    {
        public string UserName { get; set; }

        public string UserFullName { get; set; }

        public string UserAvatar { get; set; }

        public string Text { get; set; }

        public string PhotoUrl { get; set; }

        public string Place { get; set; }
    }
}
