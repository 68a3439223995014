namespace Meldabex.API.Models
{
    /// <summary>
    /// A button on a banner: Deeplink when set, otherwise ExternalLink.
    /// </summary>
    public class BannerLink
    {
        public string Deeplink { get; set; }

        public string ExternalLink { get; set; }
    }
}
