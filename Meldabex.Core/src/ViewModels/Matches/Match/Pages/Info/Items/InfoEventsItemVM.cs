/*
 * Wraps an already built sequence of row view models, such as EventItemVM rows, in one observable
 * collection so the whole events list binds as a single row.
 */
using System.Collections.Generic;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Items {
    public class InfoEventsItemVM : BaseViewModel {
        private MvxObservableCollection<MvxViewModel> _items;

        public MvxObservableCollection<MvxViewModel> Items {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public InfoEventsItemVM(IEnumerable<MvxViewModel> events) {
            Items = new MvxObservableCollection<MvxViewModel>(events);
        }
    }
}
