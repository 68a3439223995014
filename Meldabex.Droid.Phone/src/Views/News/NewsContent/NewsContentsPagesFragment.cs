/*
 * Shows news articles as swipeable pages. When the view is created it sets the title, then gives
 * the pager an adapter that makes one NewsContentPageFragment per item. It then binds the pager's
 * items and page index to the view model and sends each page change to the view model's command. A
 * nested swipe callback for RecyclerView rows is also declared.
 */
using Android.OS;
using Android.Views;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Core.ViewModels.News.NewsContent;
using Meldabex.Core.Resources.News;
using Android.Widget;
using System;
using Meldabex.Droid.Phone.Enums;
using MvvmCross.ViewModels;
using AndroidX.RecyclerView.Widget;
using Android.Graphics;

namespace Meldabex.Droid.Phone.Views.News.NewsContent
{
    public class NewsContentsPagesFragment : MeldabexCommonFragment<NewsContentsPagesViewModel>
    {
        /// <summary>
        /// Hands the page layout to the base fragment and asks for the white status bar style.
        /// </summary>
        public NewsContentsPagesFragment() : base(Resource.Layout.fragment_news_contents_pages)
        {
            StatusBarType = StatusBarType.White;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var tvTitle = view.FindViewById<TextView>(Resource.Id.tv_title);
            tvTitle.Text = NewsResources.SingleNewsTitle;

            var pager = view.FindViewById<MvxViewPager>(Resource.Id.vp_content);
            // A page's view model counts as started once its HtmlContent is non-empty.
            // FragmentCreator ignores both position and view model and builds a new
            // NewsContentPageFragment(false) for each page. The last argument reads the isTablet
            // resource flag.
            pager.Adapter = new MvxPagerAdapter(
                Context,
                BindingContext,
                ChildFragmentManager,
                true,
                Resources.GetBoolean(Resource.Boolean.isTablet)
            )
            {
                IsVmStarted = (IMvxViewModel vm) => ((vm as NewsContentPageViewModel).HtmlContent.IsNullOrEmpty() == false),
                FragmentCreator = (position, vm) => new NewsContentPageFragment(false)
            };
            // Bound once the adapter is set, since the pager hands its items to the adapter.
            using (var set = CreateBindingSet())
            {
                set.Bind(pager).For(v => v.ItemsSource).To(vm => vm.Items);
                // Ties the pager's visible page to the view model's CurrentPage.
                set.Bind(pager).For(v => v.CurrentPageIndex).To(vm => vm.CurrentPage);
            }
            // A swipe reports the page shown; the last page loads more articles.
            pager.PageSelected += (sender, e) => ViewModel.PageChangedCommand.Execute(e.Position);
        }

        /// <summary>
        /// Row swipe callback that passes no drag directions and allows swiping left and right.
        /// </summary>
        private class CommentTouchHelper : AndroidX.RecyclerView.Widget.ItemTouchHelper.SimpleCallback
		{
			/// <summary>
			/// Upper bound for the horizontal offset, in pixels, as passed to the constructor.
			/// </summary>
			private float _width;
			int currentDirrection;
			public CommentTouchHelper(int width) : base(0, ItemTouchHelper.Left | ItemTouchHelper.Right)
			{
				_width = width;
			}

			public override bool OnMove(AndroidX.RecyclerView.Widget.RecyclerView recyclerView, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder viewHolder, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder target)
			{
				// Returning false refuses every move, so rows cannot be reordered by dragging.
				return false;
			}

			public override void OnSwiped(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder viewHolder, int direction)
			{
				// Stores the last swipe direction for OnChildDraw to compare against.
				currentDirrection = direction;
			}

			public override void OnChildDraw(Android.Graphics.Canvas c, AndroidX.RecyclerView.Widget.RecyclerView recyclerView, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
			{
				if (actionState == ItemTouchHelper.ActionStateSwipe)
				{
					View itemView = viewHolder.ItemView;
					float top = itemView.Top, bottom = itemView.Bottom, right = _width;
					Paint paint = new Paint();

				}

				// A positive dX is a rightward drag, and the offset is clamped to the width: dX
				// 300 with width 200 gives x 200.
				if (dX > 0) {
					float x = Math.Min(dX, _width);
					if (currentDirrection == ItemTouchHelper.Right)
						return;
				}
				else 
				{
					float x = Math.Max(dX, -1 * _width);
					if (currentDirrection == ItemTouchHelper.Left)
						return;
				}
			}

		}
    }
}
