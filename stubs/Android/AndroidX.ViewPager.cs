// Stand-in for AndroidX.ViewPager (AndroidX.ViewPager.Widget; not served here): written from this app's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
    /// <summary>
    /// The pages of a ViewPager: how many there are, their titles, and how each is made
    /// (InstantiateItem) and dropped (DestroyItem) as the pager's window of live pages moves.
    /// </summary>
    public abstract partial class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        protected PagerAdapter()
        {
        }

        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>Raised by NotifyDataSetChanged; the pager follows it.</summary>
        internal event EventHandler DataSetChanged;

        public abstract int Count { get; }

        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => InstantiateItem((View)container, position);

        public virtual Java.Lang.Object InstantiateItem(View container, int position)
            => throw new Java.Lang.Throwable("Required method instantiateItem was not overridden");

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => DestroyItem((View)container, position, @object);

        public virtual void DestroyItem(View container, int position, Java.Lang.Object @object)
            => throw new Java.Lang.Throwable("Required method destroyItem was not overridden");

        /// <summary>The page the pager shows now.</summary>
        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }

        public virtual void StartUpdate(ViewGroup container)
        {
        }

        public virtual void FinishUpdate(ViewGroup container)
        {
        }

        /// <summary>Where a live page now stands after a data change: PositionUnchanged keeps it, PositionNone drops it.</summary>
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        public string GetPageTitle(int position) => GetPageTitleFormatted(position)?.ToString();

        public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Pages side by side, one shown (CurrentItem). The pages within OffscreenPageLimit of the
    /// current one are kept made by the adapter; the others are destroyed. No swiping here: pages
    /// change through CurrentItem; nothing is drawn.
    /// </summary>
    public partial class ViewPager : ViewGroup
    {
        private readonly List<IOnPageChangeListener> _pageChangeListeners = new List<IOnPageChangeListener>();
        private readonly Dictionary<int, Java.Lang.Object> _items = new Dictionary<int, Java.Lang.Object>();
        private PagerAdapter _adapter;
        private int _currentItem;
        private int _offscreenPageLimit = 1;

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : this(context)
        {
        }

        protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>Raised after the adapter is replaced or its data changed; tabs set up with this pager follow it.</summary>
        internal event EventHandler PagesChanged;

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null)
                {
                    _adapter.DataSetChanged -= OnDataSetChanged;
                    _adapter.StartUpdate(this);
                    foreach (var item in _items.ToList())
                        _adapter.DestroyItem(this, item.Key, item.Value);
                    _adapter.FinishUpdate(this);
                    _items.Clear();
                }
                _adapter = value;
                _currentItem = 0;
                if (_adapter != null)
                {
                    _adapter.DataSetChanged += OnDataSetChanged;
                    Populate();
                }
                PagesChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int CurrentItem
        {
            get => _currentItem;
            set => SetCurrentItem(value, true);
        }

        public int OffscreenPageLimit
        {
            get => _offscreenPageLimit;
            set
            {
                _offscreenPageLimit = Math.Max(1, value);
                Populate();
            }
        }

        /// <summary>The live page objects by position (what InstantiateItem returned).</summary>
        public IReadOnlyDictionary<int, Java.Lang.Object> LiveItems => _items;

        /// <summary>Shows the page; the listeners and PageSelected hear of a new page. No scrolling is animated here.</summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || _adapter.Count == 0)
                return;
            item = Math.Max(0, Math.Min(item, _adapter.Count - 1));
            if (item == _currentItem)
                return;
            _currentItem = item;
            Populate();
            foreach (var listener in _pageChangeListeners.ToArray())
                listener.OnPageSelected(item);
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => _pageChangeListeners.Add(listener);

        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => _pageChangeListeners.Remove(listener);

        public void ClearOnPageChangeListeners() => _pageChangeListeners.Clear();

        private void OnDataSetChanged(object sender, EventArgs e)
        {
            _adapter.StartUpdate(this);
            foreach (var item in _items.ToList())
            {
                if (item.Key >= _adapter.Count || _adapter.GetItemPosition(item.Value) == PagerAdapter.PositionNone)
                {
                    _items.Remove(item.Key);
                    _adapter.DestroyItem(this, item.Key, item.Value);
                }
            }
            _adapter.FinishUpdate(this);
            _currentItem = Math.Max(0, Math.Min(_currentItem, _adapter.Count - 1));
            Populate();
            PagesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Makes the pages in the window around the current one and destroys those outside it.</summary>
        private void Populate()
        {
            if (_adapter == null)
                return;
            var first = Math.Max(0, _currentItem - _offscreenPageLimit);
            var last = Math.Min(_adapter.Count - 1, _currentItem + _offscreenPageLimit);
            _adapter.StartUpdate(this);
            foreach (var item in _items.Where(i => i.Key < first || i.Key > last).ToList())
            {
                _items.Remove(item.Key);
                _adapter.DestroyItem(this, item.Key, item.Value);
            }
            for (var position = first; position <= last; position++)
            {
                if (!_items.ContainsKey(position))
                    _items[position] = _adapter.InstantiateItem(this, position);
            }
            if (_items.TryGetValue(_currentItem, out var primary))
                _adapter.SetPrimaryItem(this, _currentItem, primary);
            _adapter.FinishUpdate(this);
        }

        public partial interface IOnPageChangeListener : IJavaObject
        {
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);

            void OnPageScrollStateChanged(int state);

            void OnPageSelected(int position);
        }

        public partial class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }
}
