namespace Meldabex.API.Models
{
    /// <summary>
    /// The result of a Twitter sign-in, passed on to SocialAuth. No caller reads or sets a field
    /// of it yet.
    /// </summary>
    public class TwitterOAuth
    {
    }
}
