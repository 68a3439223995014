using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Meldabex.API.Models.Orders
{
    /// <summary>
    /// Типы мероприятий на которые можно купить любой билет
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TicketEventType
    {
        /// <summary>
        /// Футбол
        /// </summary>
        [EnumMember(Value = "FOOTBALL")]
        Football,

        /// <summary>
        /// Баскетбол
        /// </summary>
        [EnumMember(Value = "BASKETBALL")]
        Basketball,

        /// <summary>
        /// Бизнес-программы
        /// </summary>
        [EnumMember(Value = "BUSINESS")]
        Business,

        /// <summary>
        /// VIP-ложа
        /// </summary>
        Vip,

        /// <summary>
        /// Разовое мероприятие: место указано трибуной, а не сектором
        /// </summary>
        Single,

        /// <summary>
        /// Другие имена футбола и баскетбола (те же значения)
        /// </summary>
        Match = Football,
        GameBasket = Basketball
    }
}
