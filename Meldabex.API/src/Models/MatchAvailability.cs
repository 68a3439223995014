/*
 * Holds one flag for whether stadium services are available.
 */
namespace Meldabex.API.Models
{
    public class MatchAvailability
    {
        public bool IsStadiumServicesAvailable { get; set; }
    }
}
