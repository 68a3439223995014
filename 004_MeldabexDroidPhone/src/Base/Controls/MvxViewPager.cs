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
        public MvxViewPager(Context context) : base(context)
        {
        }

        private IEnumerable _itemsSource;

        /// <summary>An adapter set after the items (a layout binding runs at inflation) gets them.</summary>
        public new IMvxViewPagerAdapter Adapter
        {
            get => base.Adapter as IMvxViewPagerAdapter;
            set
            {
                base.Adapter = value as PagerAdapter;
                if (value != null && value.ItemsSource == null && _itemsSource != null)
                    value.ItemsSource = _itemsSource;
            }
        }

        public IEnumerable ItemsSource
        {
            get => Adapter != null ? Adapter.ItemsSource : _itemsSource;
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
            get => Adapter?.ItemTemplateId ?? 0;
            set
            {
                if (Adapter != null)
                    Adapter.ItemTemplateId = value;
            }
        }

        /// <summary>The page shown (CurrentItem).</summary>
        public int CurrentPageIndex
        {
            get => CurrentItem;
            set => CurrentItem = value;
        }

        /// <summary>The view model of the page shown.</summary>
        public object SelectedItem => Adapter?.GetRawItem(CurrentItem);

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
