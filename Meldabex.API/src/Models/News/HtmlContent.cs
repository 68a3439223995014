namespace Meldabex.API.Models
{
    /// <summary>
    /// An HTML page (club history, rules, privacy policy) held in Text.
    /// </summary>
    public class HtmlContent
    {
        public string Text { get; set; }
    }
}
