namespace Meldabex.API.Models
{
    /// <summary>
    /// Text is 0 and the default. Adding members only at the end keeps existing values stable.
    /// </summary>
    public enum NewsType
    {
        Text,
        Video,
        Photo,
        Audio,
        ExternalLink,
        Blog
    }
}
