/*
 * A button's title, link and icon, each held as a plain string.
 */
namespace Meldabex.API.Models
{
    public class FreebetBtn
    {
        public string Title { get; set; }
        public string Url { get; set; }
        public string Icon { get; set; }
    }
}
