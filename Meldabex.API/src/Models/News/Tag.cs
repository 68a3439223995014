namespace Meldabex.API.Models
{
    /// <summary>
    /// A tag under a gallery or video: Url opens in the browser, otherwise Deeplink navigates in
    /// the app.
    /// </summary>
    public class Tag
    {
        public string Title { get; set; }

        public string Url { get; set; }

        public string Deeplink { get; set; }
    }
}
