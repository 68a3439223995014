/*
 * Adapter for the match's sliding tabs (live, composition, statistics). It fills a header strip
 * and a horizontally paged content list. The header grid gets one column per tab, updated whenever
 * the items change. Horizontal paging of the content is gated by CanScrollsecondTab, which can
 * defer to the composition tab's own horizontal scroll state. The composition holder is captured
 * in OnCreateViewHolder. Tapping the header of the tab that is already selected scrolls that tab's
 * content to the top.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.Extensions;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items;
using Meldabex.Core.ViewModels.Matches.Match.Items.Composition;
using Meldabex.Core.ViewModels.Matches.Match.Items.Statistics;
using Meldabex.Droid.Phone.Base;
using Meldabex.Droid.Phone.Base.Controls.SlidingTabs;
using Meldabex.Droid.Phone.Base.LayoutManagers;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Views.ViewHolders;
using Meldabex.Droid.Phone.Views.ViewHolders.Match;

namespace Meldabex.Droid.Phone.Views.Matches.Match
{
	public class MatchTabsViewAdapter : BaseSlidingTabsViewAdapter, IMatchBottomTab
	{
		/// <summary>
		/// Horizontal pre-caching manager that asks the supplied callback before every horizontal
		/// scroll; a null callback allows scrolling.
		/// </summary>
		public class CustomManager : PreCachingLinearLayoutManager
		{
			private readonly Func<bool> canscroll;
			public CustomManager(Context context, Func<bool> canscroll) : base(context)
			{
				this.canscroll = canscroll;
				Orientation = HORIZONTAL;
				// Prefetches three items, matching the three registered tab types.
				InitialPrefetchItemCount = 3;
			}

			public override bool CanScrollHorizontally() => canscroll?.Invoke() ?? true;
		}

		private readonly TemplateSelector headerTemplateSelector;
        private readonly TemplateSelector contentTemplateSelector;
		private readonly GridLayoutManager headerLayoutManager;
		private readonly CustomManager contentManager;

		private SlidingTabsView view;
		private MatchCompositionTabViewHolder centerTab;

		public override IEnumerable ItemsSource
		{
			get { return base.ItemsSource; }
			set
			{
				base.ItemsSource = value;
				// Keeps the header column count equal to the number of tabs, so each tab header
				// takes an equal share of the row.
				UpdateSpanCount();
			}
		}

		public MatchTabsViewAdapter(IMvxAndroidBindingContext bindingContext, SlidingTabsView view) : base(bindingContext)
		{
			this.view = view;
			headerTemplateSelector = new TemplateSelector()
				.AddElement<MatchLiveTabViewModel, MatchTabViewHolder>(Resource.Layout.item_match_tab)
				.AddElement<MatchCompositionTabViewModel, MatchTabViewHolder>(Resource.Layout.item_match_tab)
				.AddElement<MatchStatisticsTabViewModel, MatchTabViewHolder>(Resource.Layout.item_match_tab);

			contentTemplateSelector = new TemplateSelector()
				.AddElement<MatchLiveTabViewModel, MatchLiveTabViewHolder>(Resource.Layout.item_match_live_tab)
				.AddElement<MatchCompositionTabViewModel, MatchCompositionTabViewHolder>(Resource.Layout.item_match_composition_tab)
				.AddElement<MatchStatisticsTabViewModel, MatchStatisticsTabViewHolder>(Resource.Layout.item_match_statistics_tab);

			// Starts with three columns; UpdateSpanCount replaces this once ItemsSource is set.
			headerLayoutManager = new MvxGuardedGridLayoutManager(Android.App.Application.Context, 3);
			contentManager = new CustomManager(Android.App.Application.Context, CanScrollsecondTab)
			{
				RecycleChildrenOnDetach = true,
				ExtraLayoutSpace = Android.Content.Res.Resources.System.DisplayMetrics.WidthPixels * 2
			};
			view.SelectedIndexChanged += View_SelectedIndexChanged;
			view.HeaderClicked += View_HeaderClicked;
			HasStableIds = true;
		}
		/// <summary>
		/// Set by each selection change; CanScrollsecondTab applies its restriction only when this
		/// still matches the view's current selection.
		/// </summary>
		int _selectedIndex = -1;
		bool isFirstRequest = true;
		private void View_SelectedIndexChanged(object sender, EventArgs e)
		{
			_selectedIndex = view.SelectedIndex;
			isFirstRequest = true;
		}

		public override TemplateSelector HeaderRecyclerViewTemplateSelector => headerTemplateSelector;
		public override TemplateSelector ContentRecyclerViewTemplateSelector => contentTemplateSelector;
		public override RecyclerView.LayoutManager HeaderRecyclerViewLayoutManager => headerLayoutManager;
		public override RecyclerView.LayoutManager ContentRecyclerViewLayoutManager => contentManager;

		public Func<bool> CanScroll { get; set; }

		public void ScrollToTop()
		{
			(view.ContentRecyclerView.FindViewHolderForAdapterPosition(view.SelectedIndex) as IMatchBottomTab)?.ScrollToTop();
		}

		private void View_HeaderClicked(int position)
		{
			// A null CanScroll counts as false here, so the header tap does nothing unless a
			// callback is set and returns true.
			if (CanScroll?.Invoke() == true && view.SelectedIndex == position)
			{
				ScrollToTop();
			}
		}

		protected override void ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			base.ItemsSourceCollectionChanged(sender, e);
			UpdateSpanCount();
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			RecyclerView.ViewHolder viewHolder = base.OnCreateViewHolder(parent, viewType);
			if (viewHolder is IMatchBottomTab scrollableHolder)
			{
				// Each tab holder receives the delegate as it is at creation time; a CanScroll
				// assigned later does not reach holders that already exist.
				scrollableHolder.CanScroll = this.CanScroll;
			}
			if (viewHolder is MatchCompositionTabViewHolder mForwardTab)
			{
				// Only the most recently created composition holder is kept.
				centerTab = mForwardTab;
			}
			return viewHolder;
		}

		private void UpdateSpanCount()
		{
			// A null source gives one column.
			headerLayoutManager.SpanCount = ItemsSource?.Count() ?? 1;
		}

		private bool CanScrollsecondTab()
		{
			// Scrolling is free unless all of these hold: there are not exactly two tabs, tab 1 is
			// selected, and that selection was recorded by View_SelectedIndexChanged.
			if (ItemsSource.Count() == 2 ||
				view.SelectedIndex != 1 ||
				view.SelectedIndex != _selectedIndex)
			{
				return true;
			}
			// На первое событие возможности скролла мешает RecyclerView слайдинга.
			if (isFirstRequest)
			{
				isFirstRequest = false;
				return true;
			}
			// After the first request, the composition tab decides; if it has not been created
			// yet, scrolling is allowed.
			return centerTab?.CanScrollHorizontaly() ?? true;
		}
	}
}
