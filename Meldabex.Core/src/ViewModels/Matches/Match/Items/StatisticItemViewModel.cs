/*
 * Turns one StatsParameter into a display row, with an upper-cased title, each team's value as
 * given and each team's percentage as a float.
 */
using Meldabex.API.Models;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Items
{
    public class StatisticItemViewModel : BaseItemViewModel
    {
        #region Properties

        public string Title { get; }

        public string HomeTeamValue { get; }

        public string OnTheRoadTeamValue { get; }

        public float HomeTeamPercent { get; }

        public float OnTheRoadTeamPercent { get; }

        #endregion

        #region Constructor

        public StatisticItemViewModel(StatsParameter model)
        {
            // A null title stays null instead of throwing.
            Title = model.Title?.ToUpper();
            HomeTeamValue = model.HomeTeam.Value;
            // A missing percentage becomes 0 here and for the away side below, so the row still
            // has a number to show.
            HomeTeamPercent = model.HomeTeam.Percent ?? default;
            OnTheRoadTeamValue = model.OnTheRoadTeam.Value;
            OnTheRoadTeamPercent = model.OnTheRoadTeam.Percent ?? default;
        }

        #endregion
    }
}
