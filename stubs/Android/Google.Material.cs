// Stand-in for Google.Android.Material (Tabs, AppBar; not served here): written from this app's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;

namespace Google.Android.Material.Tabs
{
    /// <summary>
    /// A row of tabs, one selected; each tab has a view in the strip (the first child). Selecting a tab tells the listeners (selected, unselected,
    /// reselected); set up with a ViewPager, the tabs are the pager's page titles and follow its
    /// current page both ways.
    /// </summary>
    public partial class TabLayout : FrameLayout
    {
        private readonly List<Tab> _tabs = new List<Tab>();
        private readonly List<IOnTabSelectedListener> _listeners = new List<IOnTabSelectedListener>();
        private Tab _selected;
        private ViewPager _viewPager;
        private PagerListener _pagerListener;

        public TabLayout(Context context) : base(context)
        {
        }

        public TabLayout(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public int TabCount => _tabs.Count;

        public int SelectedTabPosition => _selected?.Position ?? -1;

        public Tab NewTab() => new Tab(this);

        /// <summary>The first tab added to an empty layout is selected.</summary>
        public void AddTab(Tab tab) => AddTab(tab, _tabs.Count == 0);

        public void AddTab(Tab tab, bool setSelected)
        {
            _tabs.Add(tab);
            Strip.AddView(tab.View);
            if (setSelected)
                SelectTab(tab);
        }

        public void RemoveAllTabs()
        {
            _tabs.Clear();
            Strip.RemoveAllViews();
            _selected = null;
        }

        /// <summary>The strip holding the tabs' views.</summary>
        private ViewGroup Strip
        {
            get
            {
                if (ChildCount > 0 && GetChildAt(0) is ViewGroup strip)
                    return strip;
                strip = new LinearLayout(Context);
                AddView(strip, 0);
                return strip;
            }
        }

        public Tab GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;

        public void AddOnTabSelectedListener(IOnTabSelectedListener listener) => _listeners.Add(listener);

        public void RemoveOnTabSelectedListener(IOnTabSelectedListener listener) => _listeners.Remove(listener);

        public void ClearOnTabSelectedListeners() => _listeners.Clear();

        /// <summary>Moves the indicator to the tab (the tab becomes the selected one when updateSelectedText), without telling the listeners.</summary>
        public void SetScrollPosition(int position, float positionOffset, bool updateSelectedText)
        {
            if (updateSelectedText && GetTabAt(position) is Tab tab)
                _selected = tab;
        }

        /// <summary>Builds the tabs from the pager's page titles and keeps tabs and pages in step.</summary>
        public void SetupWithViewPager(ViewPager viewPager)
        {
            if (_viewPager != null)
            {
                _viewPager.RemoveOnPageChangeListener(_pagerListener);
                _listeners.Remove(_pagerListener);
            }
            _viewPager = viewPager;
            if (viewPager == null)
                return;
            _pagerListener = new PagerListener(this);
            viewPager.AddOnPageChangeListener(_pagerListener);
            viewPager.PagesChanged += (sender, e) =>
            {
                if (_viewPager == sender)
                    PopulateFromPager();
            };
            _listeners.Add(_pagerListener);
            PopulateFromPager();
        }

        private void PopulateFromPager()
        {
            RemoveAllTabs();
            var adapter = _viewPager?.Adapter;
            if (adapter == null)
                return;
            for (var i = 0; i < adapter.Count; i++)
                AddTab(NewTab().SetText(adapter.GetPageTitle(i)), false);
            if (GetTabAt(_viewPager.CurrentItem) is Tab current)
                _selected = current;
        }

        internal int IndexOf(Tab tab) => _tabs.IndexOf(tab);

        internal bool IsSelected(Tab tab) => _selected == tab;

        internal void SelectTab(Tab tab)
        {
            var listeners = _listeners.ToArray();
            if (_selected == tab)
            {
                foreach (var listener in listeners)
                    listener.OnTabReselected(tab);
                return;
            }
            var previous = _selected;
            _selected = tab;
            if (previous != null)
            {
                foreach (var listener in listeners)
                    listener.OnTabUnselected(previous);
            }
            foreach (var listener in listeners)
                listener.OnTabSelected(tab);
        }

        /// <summary>One tab: its title, its place in the layout, and whether it is selected.</summary>
        public partial class Tab : Java.Lang.Object
        {
            private readonly TabLayout _parent;

            internal Tab(TabLayout parent)
            {
                _parent = parent;
                View = new LinearLayout(parent.Context);
            }

            /// <summary>The tab's view in the strip.</summary>
            public LinearLayout View { get; }

            public string Text { get; set; }

            public int Position => _parent.IndexOf(this);

            public bool IsSelected => _parent.IsSelected(this);

            public Tab SetText(string text)
            {
                Text = text;
                return this;
            }

            public void Select() => _parent.SelectTab(this);
        }

        public partial interface IOnTabSelectedListener : IJavaObject
        {
            void OnTabReselected(Tab tab);

            void OnTabSelected(Tab tab);

            void OnTabUnselected(Tab tab);
        }

        /// <summary>Joins tabs and pager: a new page selects its tab, a selected tab shows its page.</summary>
        private sealed class PagerListener : Java.Lang.Object, ViewPager.IOnPageChangeListener, IOnTabSelectedListener
        {
            private readonly TabLayout _layout;

            public PagerListener(TabLayout layout)
            {
                _layout = layout;
            }

            public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
            {
            }

            public void OnPageScrollStateChanged(int state)
            {
            }

            public void OnPageSelected(int position)
            {
                var tab = _layout.GetTabAt(position);
                if (tab != null && !tab.IsSelected)
                    tab.Select();
            }

            public void OnTabReselected(Tab tab)
            {
            }

            public void OnTabSelected(Tab tab) => _layout._viewPager?.SetCurrentItem(tab.Position, true);

            public void OnTabUnselected(Tab tab)
            {
            }
        }
    }
}

namespace Google.Android.Material.AppBar
{
    /// <summary>The collapsing bar at the top of a scrolling screen; OffsetChanged tells how far it is collapsed (0: expanded).</summary>
    public partial class AppBarLayout : LinearLayout
    {
        public AppBarLayout(Context context) : base(context)
        {
        }

        public AppBarLayout(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public event EventHandler<OffsetChangedEventArgs> OffsetChanged;

        public int VerticalOffset { get; private set; }

        /// <summary>The bar was scrolled to the offset (0 down to minus its scroll range).</summary>
        public void SetVerticalOffset(int verticalOffset)
        {
            VerticalOffset = verticalOffset;
            OffsetChanged?.Invoke(this, new OffsetChangedEventArgs(this, verticalOffset));
        }

        public partial class OffsetChangedEventArgs : EventArgs
        {
            public OffsetChangedEventArgs(AppBarLayout appBarLayout, int verticalOffset)
            {
                AppBarLayout = appBarLayout;
                VerticalOffset = verticalOffset;
            }

            public AppBarLayout AppBarLayout { get; }

            public int VerticalOffset { get; }
        }
    }
}
