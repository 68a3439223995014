using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Statistics.Items
{
    /// <summary>
    /// Вью модель параметра статистики
    /// </summary>
    public class StatsParameterItemVM
    {
        private StatsParameter Model { get; }

        /// <summary>
        /// Содержит название характеристики.
        /// Пример: 'точных пасов', 'ударов', etc.
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// Значение, принадлежащее хозяйской команде.
        /// В процентном или ином представлении
        /// </summary>
        public string HomeTeamValue { get; }

        /// <summary>
        /// Значение, принадлежащее гостевой команде, в процентном или ином представлении
        /// </summary>
        public string OnTheRoadTeamValue { get; }

        /// <summary>
        /// Процентная доля владения мячом хозяйской команды
        /// </summary>
        public float HomeTeamPercent { get; }

        /// <summary>
        /// Процентная доля владения мячом гостевой команды
        /// </summary>
        public float OnTheRoadTeamPercent { get; }

        /// <summary>
        /// Only the model is stored; the other properties keep their default values.
        /// </summary>
        public StatsParameterItemVM(StatsParameter model)
        {
            Model = model;
        }
    }
}
