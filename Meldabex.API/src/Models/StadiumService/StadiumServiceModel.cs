/*
 * Holds display texts, a photo URL and a button title for one stadium service, with no behaviour.
 */
namespace Meldabex.API.Models.StadiumService
{
    public sealed class StadiumServiceModel
    {
        public string? Title { get; set; }

        public string? Seattitle { get; set; }

        public string? Description { get; set; }

        public string? Photourl { get; set; }

        public string? ButtonTitle { get; set; }
    }
}
