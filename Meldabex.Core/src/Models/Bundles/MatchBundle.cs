namespace Meldabex.Core.Models.Bundles
{
    using System.Collections.Generic;
    using Meldabex.Core.Attributes;
    using Meldabex.Core.ViewModels.Matches.Match.Items.Abstract;

    /// <summary>
    /// Матч переход данные
    /// </summary>
    public class MatchBundle : BaseBundle
    {
        /// <summary>
        /// Модель
        /// </summary>
        public string ModelRawString { get; set; }

        /// <summary>
        /// Идентификатор матча
        /// </summary>
        [DeeplinkProperty("id")]
        public string MatchId { get; set; }

        /// <summary>
        /// Задавать ли стартовую таб страницу?
        /// </summary>
        public bool UserStartMatchTabType { get; set; }

        /// <summary>
        /// Стартовый таб
        /// </summary>
        public MatchTabType StartMatchTabType { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public MatchBundle() { }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="navigationType">Тип навигации</param>
        public MatchBundle(NavigationType navigationType)
            : base(navigationType, new Dictionary<string, string>())
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="navigationType">Тип навигации</param>
        /// <param name="matchId">Идентификатор матча</param>
        public MatchBundle(NavigationType navigationType, string matchId)
                    : base(navigationType, new Dictionary<string, string>
                    {
                        { "MatchId", matchId }
                    })
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="navigationType">Тип навигации</param>
        /// <param name="matchId">Идентификатор матча</param>
        /// <param name="matchTabType">Стартовый тип таба матча</param>
        public MatchBundle(NavigationType navigationType, string matchId, MatchTabType matchTabType)
            : base(navigationType, new Dictionary<string, string>
            {
                { "MatchId", matchId },
                { "StartMatchTabType", ((int)matchTabType).ToString() },
                { "UserStartMatchTabType", true.ToString() }
            })
        {
        }
    }
}
