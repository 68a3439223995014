/*
 * Describes one season pass from the user's card, read from upper-case JSON keys. The kind and
 * zone are enums that drive selection elsewhere. UserCardBP.GetDefaultAbon looks for Football with
 * Adult, and TicketModel treats Parking passes as inactive. TicketModel also copies row, seat,
 * sector, block, barcode and name.
 */
using Newtonsoft.Json;

namespace Meldabex.API.Models.UserModels
{
    public sealed class UserCardAbonModel
    {
        [JsonProperty("ABON_KIND")]
        public AbonKind AbonKind { get; set; }
        
        [JsonProperty("ABON_NO")]
        public string? AbonNo { get; set; }
        
        [JsonProperty("BARCODE")]
        public string? Barcode { get; set; }
        
        [JsonProperty("ROW")]
        public string? Row { get; set; }
        
        [JsonProperty("SEAT")]
        public string? Seat { get; set; }

        [JsonProperty("ABON_NAME")]
        public string? AbonName { get; set; }

        [JsonProperty("SECTOR")]
        public string? Sector { get; set; }

        [JsonProperty("BLOCK")]
        public string? Block  { get; set; }

        [JsonProperty("ABON_ZONE")]
        public AbonZone AbonZone  { get; set; }
    }
}
