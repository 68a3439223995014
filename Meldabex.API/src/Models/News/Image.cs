/*
 * Holds the address of one news image.
 */
namespace Meldabex.API.Models
{
    public class Image
    {
        public string ImageUrl { get; set; }
    }
}
