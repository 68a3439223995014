namespace Meldabex.API.Models
{
    /// <summary>
    /// A video item of the news feed; it carries the same fields as a gallery item.
    /// </summary>
    public class VideoNews : PhotoNews
    {
    }
}
