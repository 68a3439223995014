/*
 * Wraps an array of statistic groups in an observable collection for binding. It also carries a
 * flag telling the view whether to offer a full-statistics action, and a command that runs the
 * supplied callback.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items
{
    public class StatisticSectionViewModel : _base.BaseItemViewModel
    {
        #region Constructor
                
        public StatisticSectionViewModel(
            StatisticGroupItemViewModel[] statisticGroup,
            Action openAllStatistic,
            bool canShowFullStatistic = true
        )
        {
            Items = new MvxObservableCollection<StatisticGroupItemViewModel>(statisticGroup);

            CanShowFullStatistic = canShowFullStatistic;

            // The callback is wrapped as given, so a caller that passes an empty action gets a
            // command that does nothing.
            OpenAllStatisticCommand = new MvxCommand(openAllStatistic);
        }

        #endregion


        #region Properties

        public IMvxCommand OpenAllStatisticCommand { get; }
        
        public MvxObservableCollection<StatisticGroupItemViewModel> Items { get; }

        public bool CanShowFullStatistic { get; }

        #endregion
    }
}
