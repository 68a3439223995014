/*
 * Supplies the composition tab's content pages as a bindable linear layout adapter, stretching
 * each page to the width of its parent's parent. Each created content holder is recorded once,
 * gets the shared CanScroll delegate and is subscribed so that scrolling one page scrolls the
 * others to the same offsets. OnFirstViewHolderCreated fires once, and ScrollToTop forwards to the
 * holder at SelectedIndex.
 */
using System;
using Android.Content;
using AndroidX.Core.Widget;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;
using Meldabex.Droid.Phone.Views.Matches.Match;
using Meldabex.Droid.Phone.Views.ViewHolders.Match.CompositionTab;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System.Linq;
using Android.Views;
using System.Collections.Generic;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match
{
	public class MatchCompositionTabLinearLayoutAdapter : BindableLinearLayoutAdapter, IMatchBottomTab
	{
		private readonly List<CompositionTabTeamTabContentItemViewHolder> list;
		private bool isFirstViewHolderCreated;

		public MatchCompositionTabLinearLayoutAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext)
		{
			list = new List<CompositionTabTeamTabContentItemViewHolder>();
		}

		public int SelectedIndex { get; set; }

		public Func<bool> CanScroll { get; set; }
		public Action OnFirstViewHolderCreated;

		protected override View GetBindableView(View convertView, object dataContext, ViewGroup parent, int templateId)
		{
			var view = base.GetBindableView(convertView, dataContext, parent, templateId);

			var rect = view.LayoutParameters;
			// The width comes from the scrolling container around the layout, not from the layout
			// itself, because the layout is widened to hold every page side by side.
			rect.Width = ((parent.Parent as ViewGroup)).Width;
			view.LayoutParameters = rect;
			
			return view;
		}

		protected override MvxRecyclerViewHolder CreateViewHolder(ViewGroup parent, int viewType)
		{
			// Every template used with this adapter must yield this holder type or a subclass, or
			// the cast throws.
			var viewHolder = (CompositionTabTeamTabContentItemViewHolder)base.CreateViewHolder(parent, viewType);
			var iMatchBottomTab = viewHolder as IMatchBottomTab;
			if (iMatchBottomTab != null)
			{
				iMatchBottomTab.CanScroll = CanScroll;
			}

			// The check keeps a holder from being subscribed twice, which would sync every scroll
			// event twice.
			if (!list.Contains(viewHolder))
            {
				list.Add(viewHolder);
				viewHolder.ContentScrollView.ScrollChange += ContentScrollViewScrollChange;
			}

			if (!isFirstViewHolderCreated)
            {
				OnFirstViewHolderCreated?.Invoke();
				isFirstViewHolderCreated = true;
			}

			return viewHolder;
		}

        private void ContentScrollViewScrollChange(object sender, NestedScrollView.ScrollChangeEventArgs e)
        {
            // The sender is skipped so a page is not told to scroll to its own position. The final
            // ToArray forces the lazy Select to run; without it no ScrollTo call happens.
            list
					.Where(viewHolder => viewHolder.ContentScrollView != sender)
					.ToArray()
					.Select(item => { item.ContentScrollView.ScrollTo(e.ScrollX, e.ScrollY); return item; })
					.ToArray()
				;
        }

        public void ScrollToTop()
		{
			// Indexes outside the recorded holders, such as -1 or a page not yet created, are
			// ignored.
			if (SelectedIndex >= 0 && SelectedIndex < list.Count)
				list[SelectedIndex]?.ScrollToTop();
		}
	}
}
