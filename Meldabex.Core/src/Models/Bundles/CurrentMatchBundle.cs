namespace Meldabex.Core.Models.Bundles
{
    using System.Collections.Generic;
    using Meldabex.Core.Attributes;

    /// <summary>
    /// Текущий матч переход
    /// </summary>
    public class CurrentMatchBundle : BaseBundle
    {
        /// <summary>
        /// Идентификатор матча
        /// </summary>
        [DeeplinkProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public CurrentMatchBundle() { }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="id">Идентификатор матча</param>
        /// <param name="navigationType">Тип навигации</param>
        public CurrentMatchBundle(string id, NavigationType navigationType) : base(navigationType, new Dictionary<string, string> { { "Id", id } }) { }
    }
}
