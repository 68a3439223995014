namespace Meldabex.API.Models
{
    public class MatchButton
    {
        public MatchButtonType ButtonType { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The link the button opens: a web address or an app deeplink.
        /// </summary>
        public string Ref { get; set; }
    }
}
