namespace Meldabex.Core.Models
{
    /// <summary>
    /// Позиция на карте
    /// </summary>
    public class LocationPosition
    {
        /// <summary>
        /// Широта
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// Долгота
        /// </summary>
        public double Longitude { get; set; }
    }
}
