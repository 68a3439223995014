/*
 * Three Koef strings, a KoefUrl string and a FreebetBtn, each a settable property.
 */
namespace Meldabex.API.Models
{
    public class Winline
    {
        public string Koef1 { get; set; }
        public string Koef2 { get; set; }
        public string Koef3 { get; set; }
        public string KoefUrl { get; set; }
        public FreebetBtn FreebetBtn { get; set; }
    }
}
