/*
 * Groups the two stadium service descriptions, either of which may be null.
 */
namespace Meldabex.API.Models.StadiumService
{
    public sealed class StadiumServicesModel
    {
        public StadiumServiceModel? SeatServe { get; set; }

        public StadiumServiceModel? OrderMerchandise { get; set; }
    }
}
