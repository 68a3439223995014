/*
 * Holds a list of filter items of one type and tracks which one is selected. Initialize replaces
 * the list contents and, by default, selects the first item. Both that path and the bound
 * SelectionChangedCommand go through SelectionChanged, which sets SelectedItem first and then
 * invokes the OnSelectionChanged callback if one is assigned.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Linq;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Filter
{
    public class FilterViewModel<T> : BaseViewModel where T : IFilterItemViewModel
    {
        #region private properties

        private T selectedItem;

        #endregion

        #region constructors

        public FilterViewModel()
        {
            Items = new MvxObservableCollection<T>();
            SelectionChangedCommand = new MvxCommand<T>(SelectionChanged);
        }

        #endregion

        #region public properties

        public string Title { get; set; }

        public MvxObservableCollection<T> Items { get; }

        public Action<T> OnSelectionChanged { get; set; }

        public System.Windows.Input.ICommand SelectionChangedCommand { get; }

        public T SelectedItem
        {
            get => selectedItem;
            set => SetProperty(ref selectedItem, value);
        }

        #endregion

        #region public methods

        public FilterViewModel<T> Initialize(T[] data, bool setSelectedItem = true)
        {
            // SwitchTo swaps the whole contents of the existing collection, so bindings to Items
            // stay attached to the same instance.
            Items.SwitchTo(data);
            if (setSelectedItem)
            {
                // On an empty array FirstOrDefault yields default(T), so the selection is cleared
                // and the callback still receives that default.
                SelectionChanged(data.FirstOrDefault());
            }
            return this;
        }

        #endregion

        #region private methods

        private void SelectionChanged(T item)
        {
            SelectedItem = item;
            OnSelectionChanged?.Invoke(item);
        }

        #endregion
    }
}
