namespace Meldabex.API.Models.UserModels
{
    /// <summary>
    /// Типы абонементов
    /// </summary>
    public enum AbonKind
    {
        /// <summary>
        /// Неизвестный тип
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Футбол
        /// </summary>
        Football = 1,

        /// <summary>
        /// Баскетбол
        /// </summary>
        Basketball = 2,

        /// <summary>
        /// Парковка
        /// </summary>
        Parking = 3
    }
}
