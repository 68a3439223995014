using System;
using System.Collections;
using System.Windows.Input;
using Android.Content;
using AndroidX.ViewPager.Widget;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;

namespace Meldabex.Droid.Phone.Base.Controls
{
    /// <summary>
    /// Pager whose pages come from an IMvxViewPagerAdapter: its items, item click and page layout
    /// are the adapter's.
    /// </summary>
    public partial class MvxViewPager : ViewPager
    {
        private IEnumerable _itemsSource;
        private int _itemTemplateId;
        private int _currentPageIndex;

        public MvxViewPager(Context context) : base(context)
        {
            PageSelected += (sender, e) => CurrentPageIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A page was shown (a swipe or CurrentPageIndex): two-way bindings hear of it.</summary>
        public event EventHandler CurrentPageIndexChanged;

        /// <summary>
        /// As MvvmCross's lists do, the items, the page layout and the page given before the
        /// adapter (by bindings made when the layout is inflated) are handed to it when it comes.
        /// </summary>
        public new IMvxViewPagerAdapter Adapter
        {
            get => base.Adapter as IMvxViewPagerAdapter;
            set
            {
                if (value != null && value.ItemTemplateId == 0)
                    value.ItemTemplateId = _itemTemplateId;
                if (value != null && value.ItemsSource == null)
                    value.ItemsSource = _itemsSource;
                base.Adapter = value as PagerAdapter;
                CurrentItem = _currentPageIndex;
            }
        }

        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource ?? _itemsSource;
            set
            {
                _itemsSource = value;
                if (Adapter != null)
                    Adapter.ItemsSource = value;
            }
        }

        public ICommand ItemClick
        {
            get => Adapter?.ItemClick;
            set
            {
                if (Adapter != null)
                    Adapter.ItemClick = value;
            }
        }

        public int ItemTemplateId
        {
            get => Adapter?.ItemTemplateId ?? _itemTemplateId;
            set
            {
                _itemTemplateId = value;
                if (Adapter != null)
                    Adapter.ItemTemplateId = value;
            }
        }

        /// <summary>The page shown (CurrentItem).</summary>
        public int CurrentPageIndex
        {
            get => CurrentItem;
            set => CurrentItem = _currentPageIndex = value;
        }

        /// <summary>The view model of the page shown; given one, the pager shows its page.</summary>
        public object SelectedItem
        {
            get => Adapter?.GetRawItem(CurrentItem);
            set
            {
                var position = Adapter?.GetItemVMPosition(value) ?? -1;
                if (position >= 0)
                    CurrentPageIndex = position;
            }
        }

        /// <summary>
        /// Whether the pager drops and disposes its adapter when it leaves the window (the
        /// default); a pager that is detached and attached again (a list header) keeps it.
        /// </summary>
        public bool DisposeAdapterOnDetached { get; set; } = true;

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();

            if (DisposeAdapterOnDetached && base.Adapter is PagerAdapter adapter)
            {
                base.Adapter = null;
                adapter.Dispose();
            }
        }
    }
}
