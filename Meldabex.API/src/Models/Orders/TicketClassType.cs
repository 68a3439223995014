using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Meldabex.API.Models.Orders
{
    /// <summary>
    /// Возможные типы билетов
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TicketClassType
    {
        /// <summary>
        /// Взрослый
        /// </summary>
        [EnumMember(Value = "std")]
        Std,

        /// <summary>
        /// Детский
        /// </summary>
        [EnumMember(Value = "kid")]
        Kid,

        /// <summary>
        /// VIP
        /// </summary>
        [EnumMember(Value = "vip")]
        Vip,

        /// <summary>
        /// Фанатка
        /// </summary>
        [EnumMember(Value = "fan")]
        Fan,

        /// <summary>
        /// Другое имя детского билета (то же значение)
        /// </summary>
        Child = Kid
    }
}
