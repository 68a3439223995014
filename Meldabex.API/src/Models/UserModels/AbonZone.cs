namespace Meldabex.API.Models.UserModels
{
    /// <summary>
    /// Зоны абонентов
    /// </summary>
    public enum AbonZone
    {
        /// <summary>
        /// Неизвестная
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Взрослая
        /// </summary>
        Adult = 1,

        /// <summary>
        /// Детская
        /// </summary>
        Kid = 2
    }
}
