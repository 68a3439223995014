/*
 * Describes one analytics interaction record as a JSON object with upper-case keys. Origin,
 * medium, interaction type and location id start with fixed defaults, so a new instance already
 * describes a screen view from the app. Timestamp is the only numeric field. Coordinates, device
 * and content data stay as plain strings.
 */
using Newtonsoft.Json;

namespace Meldabex.API.Models.Analytic
{
    public class AnalyticInteractions
    {
        [JsonProperty("ID")]
        public string? Id { get; set; }

        /// <summary>
        /// Newtonsoft keeps this initializer value when the key is absent, but an explicit JSON
        /// null overwrites it with null.
        /// </summary>
        [JsonProperty("ID_ORIGIN")]
        public string? IdOrigin { get; set; } = "MOBILE_APP_TOKEN";

        [JsonProperty("COMM_MEDIUM")]
        public string? CommMedium { get; set; } = "MOBILE_APP";

        [JsonProperty("IA_TYPE")]
        public string? IaType { get; set; } = "MOB_APP_SCR_VIEWED";

        [JsonProperty("SOURCE_OBJECT_ID")]
        public string? SourceObjectId { get; set; }

        [JsonProperty("LOC_ID")]
        public string? LocId { get; set; } = "ZMOBILE_APP";

        [JsonProperty("TIMESTAMP")]
        public long Timestamp { get; set; }

        [JsonProperty("DEVICE_FT")]
        public string? DeviceFt { get; set; }

        [JsonProperty("LATITUDE")]
        public string? Latitude { get; set; }

        [JsonProperty("LONGITUDE")]
        public string? Longitude { get; set; }

        [JsonProperty("LOC_ORIGIN")]
        public string? LocOrigin { get; set; }

        [JsonProperty("CONTENT_TITLE")]
        public string? ContentTitle { get; set; }
    }
}
