/*
 * Stadium service kinds, with None as the zero default.
 */
namespace Meldabex.Core.Models
{
    public enum StadiumServiceType
    {
        None,
        SeatServe,
        OrderMerchandise
    }
}
