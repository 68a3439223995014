/*
 * Builds the head-to-head section: a title naming the opponent, a description formatted with the
 * year of the earliest meeting, the outcome statistics and the previous matches. It also sets a
 * caption whose wording depends on how many previous matches there are.
 */
using System;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items
{
    public class HistoryMatchesSectionViewModel : BaseItemViewModel
    {
        #region Constructor

        public HistoryMatchesSectionViewModel(
            String opponentTeamName,
            String settlementYear,
            AllMatchesStatisticItemViewModel[] allMatchesStatistics,
            PreviousMatchItemViewModel[] previousMatchs)
        {
            Title = $"{MatchesResources.MatchesAgainst} {opponentTeamName}";
            Description = String.Format(MatchesResources.AllMatchesFrom, settlementYear);

            AllMatchesStatistics = allMatchesStatistics;
            PreviousMatches = previousMatchs;

            LastMatchesText = GetText();
        }

        #endregion


        #region Properties

        public String Title { get; }

        public String Description { get; }

        public String LastMatchesText { get; }

        public AllMatchesStatisticItemViewModel[] AllMatchesStatistics { get; }

        public PreviousMatchItemViewModel[] PreviousMatches { get; }

		#endregion


		#region Private methods

		/// <summary>
		/// One match uses its own string, while two to four and exactly five each use a separate
		/// format filled with the count. Zero or more than five gives null; the caller keeps the
		/// list at five or fewer.
		/// </summary>
		private string GetText() => PreviousMatches.Length switch
		{
			1 => MatchesResources.LastMatch,
			2 or 3 or 4 => String.Format(MatchesResources.LastMatches, PreviousMatches.Length),
			5 => String.Format(MatchesResources.LastMatchees, PreviousMatches.Length),
			_ => null
		};

		#endregion
	}
}
