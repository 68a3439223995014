/*
 * Titled group of statistic rows, wrapping the given array in an observable collection so a view
 * can bind to it.
 */
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Items
{
    public class StatisticGroupItemViewModel : BaseItemViewModel
    {
        #region Properties

        public string Title { get; }

        public MvxObservableCollection<StatisticItemViewModel> Items { get; }

        #endregion

        #region Constructor

        public StatisticGroupItemViewModel(string title, StatisticItemViewModel[] items)
        {
            Title = title;
            // The collection is filled once from the array, and the array's order becomes the
            // display order.
            Items = new MvxObservableCollection<StatisticItemViewModel>(items);
        }

        #endregion
    }
}
