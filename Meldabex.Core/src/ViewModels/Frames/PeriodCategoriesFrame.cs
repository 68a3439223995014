/*
 * Holds a selectable list of categories with a title that follows the selection. Init fills the
 * list and selects its first item. After that, the bound SelectionChangedCommand updates Title and
 * SelectedItem and calls OnSelectionChanged, which the owning code sets.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Frames
{
    public class PeriodCategoriesFrame : MvxViewModel
    {
        private ICommand _selectionChangedCommand;
        private string _title;
        private string _choosenMessage;
        private ObservableCollection<Category> _items;
        private Category _selectedItem;

        /// <summary>
        /// The command is created on first read and reused afterwards.
        /// </summary>
        public ICommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new MvxCommand<Category>(OnSelectionChangedExecute));

        public Action<Category> OnSelectionChanged { get; internal set; }

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public string ChoosenMessage
        {
            get => _choosenMessage;
            set
            {
                SetProperty(ref _choosenMessage, value);
            }
        }

        public ObservableCollection<Category> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        public Category SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
            }
        }

        public PeriodCategoriesFrame(string choosenMessage)
        {
            Items = new ObservableCollection<Category>();
            ChoosenMessage = choosenMessage;
        }

        /// <summary>
        /// Runs on every selection, even when the item is already selected, so OnSelectionChanged
        /// may fire repeatedly for the same category.
        /// </summary>
        void OnSelectionChangedExecute(Category item)
        {
            Title = item.Tab;

            SelectedItem = item;
            OnSelectionChanged?.Invoke(item);
        }


        /// <summary>
        /// Replaces the list with a new collection instead of changing it in place. items must not
        /// be empty, since First throws on an empty sequence. It is enumerated twice, once for the
        /// copy and once for First.
        /// </summary>
        public void Init(IEnumerable<Category> items)
        {
            Items = new ObservableCollection<Category>(items);
            SelectedItem = items.First();
            Title = SelectedItem.Tab;
        }        
    }
}
