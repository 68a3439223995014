using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Meldabex.API.Models.Orders
{
    /// <summary>
    /// Возможные товары в заказах
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TicketType
    {
        /// <summary>
        /// Билет
        /// </summary>
        [EnumMember(Value = "TICKET")]
        Ticket,

        /// <summary>
        /// Абонемент
        /// </summary>
        [EnumMember(Value = "ABON")]
        Abon,

        /// <summary>
        /// Парковка
        /// </summary>
        [EnumMember(Value = "PARKING")]
        Parking,

        /// <summary>
        /// Другое имя абонемента (то же значение)
        /// </summary>
        Subscription = Abon
    }
}
