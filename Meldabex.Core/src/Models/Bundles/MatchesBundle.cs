namespace Meldabex.Core.Models.Bundles
{
    using System.Collections.Generic;
    using Meldabex.Core.Attributes;
    using Meldabex.Core.Helpers;

    /// <summary>
    /// Бандл матчей
    /// </summary>
    public class MatchesBundle : BaseBundle
    {
        /// <summary>
        /// Состояние матчей
        /// </summary>
        [DeeplinkProperty("matchesState")]
        public string MatchesState { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public MatchesBundle() { }

        /// <summary>
        /// Конструктор
        /// </summary>
        public MatchesBundle(NavigationType navigationType)
            : base(navigationType, new Dictionary<string, string>())
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="navigationType">Тип навигации</param>
        /// <param name="matchesState">Состояние матча</param>
        public MatchesBundle(NavigationType navigationType, string matchesState)
            : base(navigationType, new Dictionary<string, string>
            {
                { "MatchesState", matchesState }
            })
        {
        }
    }
}
