/*
 * Immutable row model for one goal, holding the minute and scorer as display strings and which
 * side scored, all fixed at construction.
 */
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Items
{
    public class MatchGoalItemViewModel : BaseItemViewModel
    {
        #region Properties

        public bool IsHomeTeam { get; }

        public string Minute { get; }

        public string PlayerName { get; }

        #endregion

        #region Constructor

        public MatchGoalItemViewModel(string minute, string playerName, bool isHomeTeam)
        {
            Minute = minute;
            PlayerName = playerName;
            IsHomeTeam = isHomeTeam;
        }

        #endregion
    }
}
