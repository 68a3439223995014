// Stand-in for MvvmCross (not served here): written from this app's callers.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace MvvmCross.ViewModels
{
    /// <summary>
    /// An ObservableCollection with range changes. AddRange raises one Add event for the added
    /// items; the other range changes raise one Reset. As in MvvmCross, the change events are
    /// raised on the main thread.
    /// </summary>
    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            => MvvmCross.Base.MvxMainThread.Request(() => base.OnCollectionChanged(e));

        public MvxObservableCollection()
        {
        }

        public MvxObservableCollection(IEnumerable<T> items) : base(items)
        {
        }

        public void AddRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            var added = items.ToList();
            if (added.Count == 0)
                return;

            var startIndex = Count;
            foreach (var item in added)
                Items.Add(item);

            RaiseCountAndIndexer();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added, startIndex));
        }

        /// <summary>Makes the collection hold exactly items.</summary>
        public void ReplaceWith(IEnumerable<T> items)
        {
            CheckReentrancy();
            var replacement = items.ToList();
            Items.Clear();
            foreach (var item in replacement)
                Items.Add(item);

            RaiseReset();
        }

        /// <summary>Same result as ReplaceWith.</summary>
        public void SwitchTo(IEnumerable<T> items) => ReplaceWith(items);

        /// <summary>Removes oldSize items from firstIndex and puts items in their place.</summary>
        public void ReplaceRange(IEnumerable<T> items, int firstIndex, int oldSize)
        {
            CheckReentrancy();
            var replacement = items.ToList();
            for (var i = 0; i < oldSize; i++)
                Items.RemoveAt(firstIndex);
            for (var i = 0; i < replacement.Count; i++)
                Items.Insert(firstIndex + i, replacement[i]);

            RaiseReset();
        }

        private void RaiseReset()
        {
            RaiseCountAndIndexer();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void RaiseCountAndIndexer()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        }
    }
}
