using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Meldabex.API.Models.Orders
{
    /// <summary>
    /// Статусы оплаты билетов
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TicketPaymentStatus
    {
        /// <summary>
        /// Оплачен
        /// </summary>
        [EnumMember(Value = "PAID")]
        Paid,

        /// <summary>
        /// Не оплачен
        /// </summary>
        [EnumMember(Value = "NO_PAID")]
        NoPaid
    }
}
