/*
 * Groups the team form rows under the name of their tournament, so the view can show one titled
 * table for both teams.
 */
using System;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items
{
    public class TeamFormSectionViewModel : BaseItemViewModel
    {
        #region Constructor

        public TeamFormSectionViewModel(String tournamentName, TeamFormItemViewModel[] teamFormItems)
        {
            TournamentName = tournamentName;
            Items = teamFormItems;
        }

        #endregion


        #region Properties

        public String TournamentName { get; }

        public TeamFormItemViewModel[] Items { get; }

		#endregion
	}
}
