/*
 * Holds a category list with a fixed title and a subtitle that follows the selection. Init loads
 * the list and selects its first item. The command then changes the selection only when a
 * different item is chosen, keeps each category's IsSelected flag in step and calls
 * OnSelectionChanged.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Linq;
using System.Windows.Input;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Frames
{
    public class TitleCategoriesFrame : MvxViewModel
    {
        string _title;
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged();
            }
        }

        string _subtitle;
        public string Subtitle
        {
            get => _subtitle;
            set
            {
                _subtitle = value;
                RaisePropertyChanged();
            }
        }

        private Category _selectedItem;
        /// <summary>
        /// Setting the selection marks the matching category as selected and clears the flag on
        /// every other one, so Items must already hold the categories.
        /// </summary>
        public Category SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;

                foreach (var category in Items)
                {
                    category.IsSelected = category == value;
                }

                RaisePropertyChanged();
            }
        }

        public MvxObservableCollection<Category> Items { get; }

        public Action<Category> OnSelectionChanged { get; internal set; }

        public ICommand SelectionChangedCommand { get; }

        public TitleCategoriesFrame(string title)
        {
            Title = title;

            Items = new MvxObservableCollection<Category>();
            SelectionChangedCommand = new MvxCommand<Category>(OnSelectionChangedExecute);
        }

        /// <summary>
        /// items must not be empty, since First throws on an empty sequence. The subtitle falls
        /// back to Title when a category has no Tab.
        /// </summary>
        public void Init(System.Collections.Generic.IEnumerable<Category> items)
        {
            Items.SwitchTo(items);
            SelectedItem = items.First();
            Subtitle = SelectedItem.Tab ?? SelectedItem.Title;
        }

        private void OnSelectionChangedExecute(Category item)
        {
            // Choosing the current item again does nothing, so OnSelectionChanged fires only when
            // the selection actually changes.
            if (SelectedItem != item)
            {
                Subtitle = item.Tab ?? item.Title;
                SelectedItem = item;

                OnSelectionChanged?.Invoke(item);
            }
        }
    }
}
