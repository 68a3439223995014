namespace Meldabex.API
{
    /// <summary>
    /// Text to post with a photo from the match. It sits in Meldabex.API, not Models, because
    /// files that import Meldabex.API.Models also call Xamarin.Essentials.Share.
    /// </summary>
    public class Share
    {
        public string Text { get; set; }
    }
}
