/*
 * Holds one outcome category of the head-to-head record (victories, draws or losses): its count as
 * text, its share of all matches as a percentage, and an upper-cased localized title.
 */
using System;
using Meldabex.API.Models;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items
{
    public class AllMatchesStatisticItemViewModel : BaseItemViewModel
    {
        #region Constructor

        public AllMatchesStatisticItemViewModel(int value, int matchesCount, StatType statType)
        {
            Value = $"{value}";
            // Float division, so 3 of 12 matches gives 25; a matchesCount of zero yields NaN or
            // infinity instead of an exception.
            Percent = ((float)value / (float)matchesCount) * 100f;
            StatType = statType;
            // Any StatType outside the three handled ones gives a null Title, and the
            // null-conditional call keeps it null.
            Title = GetTitle(statType)?.ToUpper();
        }

        #endregion


        #region Properties

        public String Value { get; }

        public float Percent { get; }

        public StatType StatType { get; }

        public String Title { get; }

		#endregion


		#region Other methods

		private String GetTitle(StatType statType) => statType switch
		{
			StatType.Draw => MatchesResources.Draws,
			StatType.Losse => MatchesResources.Losses,
			StatType.Victory => MatchesResources.Victories,
			_ => null
		};

		#endregion
	}
}
