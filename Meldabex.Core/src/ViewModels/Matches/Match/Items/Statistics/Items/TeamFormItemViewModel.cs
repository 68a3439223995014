/*
 * Carries one team's row in the form table, all copied from the given statistics: whether it is
 * our team, its logo, its current place, how that compares with its previous place, and the
 * outcomes of its latest matches as StatType values.
 */
using System;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items
{
    public class TeamFormItemViewModel : BaseItemViewModel
    {
        #region Constructor

        public TeamFormItemViewModel(bool isOurTeam, string logo, TeamsStatitstics teamsStatitstics)
        {
            IsOurTeam = isOurTeam;
            Logo = logo;
            Place = teamsStatitstics.Place;
            PreviousPlace = teamsStatitstics.PreviousPlace;
            LastStatistics = teamsStatitstics.Stat;
        }

        #endregion


        #region Properties

        public bool IsOurTeam { get; }

        public string Logo { get; }

        public Int32 Place { get; }

        public PreviousPlaceType PreviousPlace { get; }

        public StatType[] LastStatistics { get; }

        #endregion
    }
}
