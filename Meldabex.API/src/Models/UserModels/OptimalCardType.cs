using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Meldabex.API.Models.UserModels
{
    /// <summary>
    /// Типы земенной карт (ценовых категорий)
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum OptimalCardType
    {
        /// <summary>
        /// Дома родные стены
        /// </summary>
        [EnumMember(Value = "DPRM")]
        DPRM,

        /// <summary>
        /// Скамья Запасных
        /// </summary>
        [EnumMember(Value = "DSC")]
        DSC,

        /// <summary>
        /// Вратарская Трибуна
        /// </summary>
        [EnumMember(Value = "VRT")]
        VRT,

        /// <summary>
        /// Футболчный Абонемент
        /// </summary>
        [EnumMember(Value = "ABON_F")]
        AbonF,

        /// <summary>
        /// Баскетбольный Абонемент
        /// </summary>
        [EnumMember(Value = "ABON_B")]
        AbonB,

        /// <summary>
        /// Земстаньте Яркими
        /// </summary>
        [EnumMember(Value = "ZEMST")]
        Zemst,
    }
}
