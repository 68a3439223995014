namespace Meldabex.API.Models
{
    /// <summary>
    /// A social network in the user's settings and whether it is linked to the account.
    /// </summary>
    public class SocialNet
    {
        public SocialType Type { get; set; }

        public bool Connected { get; set; }
    }
}
