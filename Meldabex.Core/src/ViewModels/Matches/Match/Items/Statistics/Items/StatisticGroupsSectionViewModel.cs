/*
 * Holds an array of statistic groups for one section; unlike the neighbouring item types, it
 * derives directly from MvxViewModel.
 */
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items
{
    public class StatisticGroupsSectionViewModel : MvxViewModel
    {
        #region Constructor

        public StatisticGroupsSectionViewModel(StatisticGroupItemViewModel[] statisticGroups)
        {
            Items = statisticGroups;
        }

		#endregion


		#region Properties

		public StatisticGroupItemViewModel[] Items { get; }

		#endregion
	}
}
