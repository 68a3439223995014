namespace Meldabex.API.Services
{
    /// <summary>
    /// A shop's place on the map, as invariant-culture decimal strings. It sits in
    /// Meldabex.API.Services because the map view imports only that API namespace.
    /// </summary>
    public class Coordinate
    {
        public string Latitude { get; set; }

        public string Longitude { get; set; }
    }
}
