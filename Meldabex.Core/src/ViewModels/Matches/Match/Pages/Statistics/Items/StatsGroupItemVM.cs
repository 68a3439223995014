/*
 * Builds one statistics category for display. The title comes from the category name, and each
 * parameter becomes a StatsParameterItemVM, in the same order.
 */
using System.Linq;
using MvvmCross.ViewModels;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Statistics.Items
{
    /// <summary>
    /// Вью модель группы параметров статистики один против одного.
    /// Пример: все передачи: 32 ---- 21
    /// </summary>
    public class StatsGroupItemVM: MvxViewModel
    {
        private StatsGroup Model { get; }

        private MvxObservableCollection<StatsParameterItemVM> _items;
        /// <summary>
        /// Вью модели параметров статистики
        /// </summary>
        public MvxObservableCollection<StatsParameterItemVM> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public string Title { get; }

        /// <summary>
        /// The constructor does not set this, so it is false until someone assigns it.
        /// </summary>
        public bool IsDark { get; set; }

        public StatsGroupItemVM(StatsGroup model)
        {
            Model = model;
            Title = model.CategoryName;

            // model.Parameters must not be null, or Select throws. An empty list gives an empty
            // Items.
            Items = new MvxObservableCollection<StatsParameterItemVM>(model.Parameters.Select(x => SetupItem(x)));
        }

        private StatsParameterItemVM SetupItem(StatsParameter x) => new StatsParameterItemVM(x);
    }
}
