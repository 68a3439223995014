/*
 * Horizontal tab control built from two RecyclerViews inflated from one layout: a header strip of
 * tabs and a content pager that snaps one page at a time. Both lists show the ItemsSource of the
 * BaseSlidingTabsViewAdapter assigned to SourceAdapter, and the header reads it through the inner
 * HeaderAdapter. SelectedIndex is the shared position: a header tap, a snap of the content pager,
 * or an assignment from code all end in SetSelectedIndex, which updates the header highlight and
 * scrolls both lists. The isUpdate and isHeaderClick flags stay set until the content list
 * settles, when both are cleared and SelectedIndexChanged fires.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.Extensions;
using MvvmCross.Commands;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;

// ReSharper disable once CheckNamespace
namespace Meldabex.Droid.Phone.Base.Controls.SlidingTabs
{
	[Register("SlidingTabsView")]
	public class SlidingTabsView : ConstraintLayout
	{
		#region Fields

		private SnapHelper _snapHelper;
		private SnapOnScrollListener _scrollListener;
		private HeaderAdapter _headerAdapter;
		/// <summary>
		/// Set when a selection starts a scroll and cleared when the content list settles. While it
		/// is set, OnSizeChanged skips its full refresh.
		/// </summary>
		private bool isUpdate;
		/// <summary>
		/// True from a header tap until the content list settles. It shortens the delay before the
		/// smooth scroll from 500 ms to 100 ms.
		/// </summary>
		private bool isHeaderClick;
		private BaseSlidingTabsViewAdapter _sourceAdapter;

		#endregion

		#region Properties

		public MvxRecyclerView HeaderRecyclerView
		{
			get; private set;
		}

		public FallthroughScrollRecyclerView ContentRecyclerView
		{
			get; private set;
		}

		public BaseSlidingTabsViewAdapter SourceAdapter
		{
			get {return _sourceAdapter;}
			set
			{
				// The old adapter is unsubscribed first, so a replaced adapter no longer triggers
				// header refreshes.
				if(_sourceAdapter != null)
					_sourceAdapter.UpdateDataSourceEvent -= SourceUpdateDataSourceEvent;
				_sourceAdapter = value;

				if(_sourceAdapter != null)
					_sourceAdapter.UpdateDataSourceEvent += SourceUpdateDataSourceEvent;

				// The content list gets the adapter itself, and the header reaches it through
				// HeaderAdapter.SlidingAdapter. The value must not be null, because its selectors
				// and layout managers are read without a check.
				ContentRecyclerView.SetAdapter(value);
				_headerAdapter.SlidingAdapter = value;
				HeaderRecyclerView.ItemTemplateSelector = value.HeaderRecyclerViewTemplateSelector;
				ContentRecyclerView.ItemTemplateSelector = value.ContentRecyclerViewTemplateSelector;
				HeaderRecyclerView.SetLayoutManager(value.HeaderRecyclerViewLayoutManager);
				ContentRecyclerView.SetLayoutManager(value.ContentRecyclerViewLayoutManager);

				// The header copies the current items immediately instead of waiting for the next
				// data change.
				SourceUpdateDataSourceEvent();
			}
		}

		public event EventHandler SelectedIndexChanged;

		public event EventHandler BeforeSelectedIndexChanged;

		public event Action<int> HeaderClicked;

		/// <summary>
		/// -1 means no tab is selected. SetSelectedIndex accepts it to clear the highlight without
		/// scrolling.
		/// </summary>
		private int selectedIndex = -1;

		public int SelectedIndex
		{
			get
			{
				return selectedIndex;
			}
			set
			{
				SetSelectedIndex(value, SmoothScrollToPosition);
			}
		}

		/// <summary>
		/// Uses the same backing field as SelectedIndex and differs only in scroll style: both
		/// lists jump straight to the position.
		/// </summary>
		public int SelectedIndexWithoutAnimation
		{
			get
			{
				return selectedIndex;
			}
			set
			{
				SetSelectedIndex(value, i => ScrollToPositionWithoutAnimation(i));
			}
		}

		/// <summary>
		/// The delay is read when the post is made: 100 ms after a header tap, 500 ms otherwise.
		/// Either list is skipped unless its layout manager is a LinearLayoutManager.
		/// </summary>
		private void SmoothScrollToPosition(int position)
		{
			ContentRecyclerView.PostDelayed(() =>
			{
				if (ContentRecyclerView.GetLayoutManager() is LinearLayoutManager layoutManager)
				{
					layoutManager.SmoothScrollToPosition(ContentRecyclerView, new RecyclerView.State(), position);
				}

				if(HeaderRecyclerView.GetLayoutManager() is LinearLayoutManager layoutManager2)
				{
					// CenterSmoothScroller brings the chosen tab to the middle of the header
					// instead of aligning it to an edge.
					var scroller = new CenterSmoothScroller(Application.Context);
					scroller.TargetPosition = position;
					layoutManager2.StartSmoothScroll(scroller);
				}
			}, isHeaderClick ? 100 : 500);
		}

		private void ScrollToPositionWithoutAnimation(int position)
		{
			if (ContentRecyclerView.GetLayoutManager() is LinearLayoutManager layoutManager)
				layoutManager.ScrollToPosition(position);
			if (HeaderRecyclerView.GetLayoutManager() is LinearLayoutManager layoutManager2)
				layoutManager2.ScrollToPosition(position);
		}
		
		private void SetSelectedIndex(int value, Action<int> scrollToPosition)
		{
			// Raised on every assignment, including one that repeats the current index.
			BeforeSelectedIndexChanged?.Invoke(this, EventArgs.Empty);

			// Если позиция таба не менялась, то и не переходим на этот таб
			if (selectedIndex == value)
				return;
			selectedIndex = value;

			// This check matters on the header-tap path. That call arrives while HeaderAdapter
			// still has its click flag set, so setting its SelectedIndex again would execute
			// HeaderClickCommand a second time.
			if(_headerAdapter.SelectedIndex != value)
				_headerAdapter.SelectedIndex = value;

			// Clearing to -1 redraws the header but scrolls nothing and leaves isUpdate unchanged.
			if (value == -1)
				return;

			isUpdate = true;

			scrollToPosition.Invoke(value);
		}

        public bool NotifyDataSetChangedWhenSizeChanged { get; set; }

		/// <summary>
		/// Resets the header source and then gives it the content adapter's current collection, so
		/// both lists read the same items.
		/// </summary>
		private void SourceUpdateDataSourceEvent()
		{
			_headerAdapter.ItemsSource = null;
			_headerAdapter.ItemsSource = SourceAdapter.ItemsSource;

			// The first tab is selected only when items exist and the header has no selection. An
			// existing selection is kept across data refreshes.
			if(SourceAdapter.ItemsSource != null && _headerAdapter.SelectedIndex == -1)
				SelectedIndex = 0;

			// Handler.Post always queues, so the header Reset runs on a later pass of the UI
			// thread, after this call chain returns.
			new Handler(Looper.MainLooper).Post(() =>
			{
				_headerAdapter.NotifyDataSetChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			});
		}

		#endregion

		#region Constructors

		public SlidingTabsView(Context context) : base(context)
		{
			Initialize();
		}

		public SlidingTabsView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		public SlidingTabsView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			Initialize();
		}

		protected SlidingTabsView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			Initialize();
		}

		#endregion

		#region Overrided methods

		/// <summary>
		/// When opted in, a size change rebinds every content page, unless a selection scroll is
		/// still in progress (isUpdate). The type pattern also skips the call when no adapter is
		/// set.
		/// </summary>
		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged(w, h, oldw, oldh);

            if (NotifyDataSetChangedWhenSizeChanged && !isUpdate && ContentRecyclerView.Adapter is RecyclerView.Adapter adapter)
            {
                adapter.NotifyDataSetChanged();
            }
		}

		#endregion

		#region Created methods

		/// <summary>
		/// Every constructor calls this, so the child lists and the header adapter exist before any
		/// property is set. The snap helper and scroll listener attach only to the content list, so
		/// only content scrolling reports snapped positions and end of scroll.
		/// </summary>
		private void Initialize()
		{
			var view = Inflate(Context, Resource.Layout.sliding_tabs_view, this);
			HeaderRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recycleViewHeader);
			ContentRecyclerView = view.FindViewById<FallthroughScrollRecyclerView>(Resource.Id.recyclerViewContent);

			ContentRecyclerView.OverScrollMode = OverScrollMode.Never;
			HeaderRecyclerView.OverScrollMode = OverScrollMode.Never;
			// Tells RecyclerView that item changes do not change the content list's own size.
			ContentRecyclerView.HasFixedSize = true;

			HeaderRecyclerView.Adapter = _headerAdapter = new HeaderAdapter();
			_headerAdapter.HeaderClickCommand = new MvxCommand<int>(OnHeaderClick);

			_snapHelper = new CustomPagerSnapHelper();
			_snapHelper.AttachToRecyclerView(ContentRecyclerView);

			// With NOTIFY_ON_SCROLL_STATE_IDLE, a new position is reported only once scrolling
			// stops, not on every scroll frame.
			_scrollListener = new SnapOnScrollListener(_snapHelper, SnapOnScrollListener.Behavior.NOTIFY_ON_SCROLL_STATE_IDLE,
				OnSnapPagerPositionChanged);

			_scrollListener.EndScroll += _scrollListener_EndScroll;

			ContentRecyclerView.AddOnScrollListener(_scrollListener);
		}

		/// <summary>
		/// Runs only after the content list goes from settling to idle. SelectedIndexChanged
		/// therefore arrives when the page has landed, not when SelectedIndex is assigned.
		/// </summary>
		private void _scrollListener_EndScroll(object sender, EventArgs e)
		{
			isUpdate = false;
			isHeaderClick = false;
			SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
		}

		#endregion

		#region Events

		/// <summary>
		/// A swipe that snaps to another page feeds back into SelectedIndex, which then also
		/// smooth-scrolls the header to match.
		/// </summary>
		private void OnSnapPagerPositionChanged(int position)
		{
			SelectedIndex = position;
		}

		private void OnHeaderClick(int position)
		{
			// Set before the selection, so SmoothScrollToPosition picks the short delay.
			// HeaderClicked also fires before any scroll begins.
			isHeaderClick = true;
			HeaderClicked?.Invoke(position);
			SelectedIndex = position;

		}

		#endregion

		#region Inner classes

		[Register("FallthroughScrollRecyclerView")]
		public  class FallthroughScrollRecyclerView : MvxRecyclerView
		{
			public FallthroughScrollRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
			{}

			public FallthroughScrollRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
			{}


			public FallthroughScrollRecyclerView(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter) : base(
				context, attrs, defStyle, adapter)
			{}

            protected FallthroughScrollRecyclerView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
			{}
			
			/// <summary>
			/// Gesture state, reset on each Down. ddx and ddy hold the raw offset from the Down
			/// point as of the second Move event.
			/// </summary>
			private int down = 0;
			private float initialX = 0f;
			private float initialY = 0f;
			private float ddx = 0f;
			private float ddy = 0f;

			/// <summary>
			/// The first two Move events are never intercepted. From the third on, a gesture whose
			/// recorded vertical offset is at least as large as the horizontal one is left to the
			/// children. Otherwise RecyclerView's own logic decides. Example: Down at (100,200),
			/// Moves to (104,201) and (110,203) give ddx 10 and ddy 3, so the gesture is treated as
			/// horizontal. A second Move at (101,210) would make it vertical for the rest of the
			/// gesture.
			/// </summary>
			public override bool OnInterceptTouchEvent(MotionEvent ev)
			{
				{
					MotionEvent e = ev;
					switch (e.Action)
					{
						case MotionEventActions.Down:
							down = 0;
							ddx = 0;
							ddy = 0;
							initialX = e.RawX;
							initialY = e.RawY;
							break;

						case MotionEventActions.Move:
							var currentX = e.RawX;
							var currentY = e.RawY;
							var previousDx = currentX - initialX;
							var previousDy = currentY - initialY;
							if (down < 2)
							{
								ddx = previousDx; ddy = previousDy;
								down++;
								return false;
							}
							
							if(Math.Abs(ddx) <= Math.Abs(ddy)) return false;
							break;
						case MotionEventActions.Up:
						case MotionEventActions.Cancel:
							break;
					}
				}
				return base.OnInterceptTouchEvent(ev);
			}
		}

		/// <summary>
		/// Smooth scroller used for the header strip. It centres the target view and scrolls at a
		/// fixed speed per inch.
		/// </summary>
		public class CenterSmoothScroller : LinearSmoothScroller
		{
			private static float MILLISECONDS_PER_INCH = 100f;

			private Context mContext;

			public CenterSmoothScroller(Context context) : base(context)
			{
				this.mContext = context;
			}

			/// <summary>
			/// Calculates the scroll amount such that the target view is centered in the box
			/// </summary>
			/// <param name="viewStart">the leftmost edge of the view</param>
			/// <param name="viewEnd">the rightmost edge of the view</param>
			/// <param name="boxStart">the leftmost edge of the box</param>
			/// <param name="boxEnd">the rightmost edge of the box</param>
			/// <param name="snapPreference">preferred view snapping</param>
			public override int CalculateDtToFit(int viewStart, int viewEnd, int boxStart, int boxEnd, int snapPreference)
			{
				// Distance from the view's centre to the box's centre, using integer halves;
				// snapPreference is ignored. Example: box 0..1080 and view 100..300 give 540 − 200
				// = 340, which moves the view's centre to 540.
				return (boxStart + ((boxEnd - boxStart) / 2)) -
				       (viewStart + ((viewEnd - viewStart) / 2));
			}

			protected override float CalculateSpeedPerPixel(DisplayMetrics displayMetrics)
			{
				// 100 ms per inch divided by pixels per inch gives milliseconds per pixel, e.g.
				// 100 / 440 ≈ 0.23 ms per pixel at 440 dpi.
				return MILLISECONDS_PER_INCH / (float) displayMetrics.DensityDpi;
			}
		}

		/// <summary>
		/// Header-strip adapter. It looks items up through SlidingAdapter, tracks the highlighted
		/// tab, and turns taps into HeaderClickCommand executions.
		/// </summary>
		protected class HeaderAdapter : RecycleViewBindableAdapter
		{

			#region Fields

			private int _selectedIndex = -1;
			private bool _isClick;

			#endregion

			#region Properties

			public ICommand HeaderClickCommand
			{
				get; set;
			}

			public int SelectedIndex
			{
				get
				{
					return _selectedIndex;
				}
				// Both the old and the new position are notified, so the previous tab redraws
				// unhighlighted and the new one highlighted. The command runs only while _isClick
				// is set, so assignments from SlidingTabsView only redraw.
				set
				{
					NotifyItemChanged(_selectedIndex);
					_selectedIndex = value;
					NotifyItemChanged(_selectedIndex);

					if(_isClick)
						HeaderClickCommand?.Execute(_selectedIndex);
				}
			}

			public BaseSlidingTabsViewAdapter SlidingAdapter
			{
				get; set;
			}

			#endregion

			#region Constructors

			public HeaderAdapter()
			{
				// _isClick is raised only around the assignment, so this tap runs the command but
				// later programmatic sets do not.
				ItemClick = new MvxCommand<MvxRecyclerViewHolder>(holder =>
				{
					_isClick = true;
					SelectedIndex = holder.LayoutPosition;
					_isClick = false;
				});
			}

			#endregion

			#region Material methods

			public override void OnViewRecycled(Java.Lang.Object holder)
			{
				base.OnViewRecycled(holder);

				if(holder is Phone.Adapters.ViewHolders.CardViewHolder cardViewHolder)
				{
					cardViewHolder.OnViewRecycled();
				}
			}

			protected override void OnItemViewClick(object sender, EventArgs e)
			{
				_isClick = true;
				SelectedIndex = (sender as MvxRecyclerViewHolder).LayoutPosition;
				_isClick = false;
			}


			/// <summary>
			/// A NullReferenceException, such as one from an unassigned SlidingAdapter, is reported
			/// to App Center with the position, and -1 is returned as the view type.
			/// </summary>
			public override int GetItemViewType(int position)
			{
				var item = GetItem(position);
				try
				{
					return SlidingAdapter.HeaderRecyclerViewTemplateSelector.GetItemViewType(item);
				}
				catch (NullReferenceException ex)
				{
					Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string>{{"position", position.ToString()}});
					return -1;
				}
			}

			public override object GetItem( int viewPosition )
			{
				// A negative position, a missing adapter or source, or a position at or past the
				// count gives null. With 3 items, positions 0–2 resolve and 3 returns null.
				if(viewPosition < 0) return null;
				var itemsSourceCount = SlidingAdapter?.ItemsSource?.Count() ?? 0;
				if(itemsSourceCount == 0 || itemsSourceCount <= viewPosition) return null;

				return SlidingAdapter.ItemsSource.ElementAt(viewPosition);
			}
			
			public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
			{
				base.OnBindViewHolder(holder, position);

				if(holder is IHeaderTabViewHolder IHolder)
				{
					// A tab is highlighted when its LayoutPosition equals _selectedIndex.
					IHolder.UpdateUI(holder.LayoutPosition == _selectedIndex);
				}

				if(holder is Phone.Adapters.ViewHolders.CardViewHolder cardViewHolder)
				{
					cardViewHolder.CurrentPosition = position;
					// Removing the handler before adding it leaves a holder that is bound many
					// times with one subscription. CurrentPosition records which item the holder
					// currently shows.
					cardViewHolder.Click -= CardViewHolderClick;
					cardViewHolder.Click += CardViewHolderClick;
				}
			}

			private void CardViewHolderClick(object sender, EventArgs ev)
			{
				var holder = sender as Phone.Adapters.ViewHolders.CardViewHolder;
				OnCardViewClick(GetItem(holder.CurrentPosition));
			}
			
			/// <summary>
			/// Finds the index by reference equality over SlidingAdapter.ItemsSource. If nothing
			/// matches, the index ends equal to the item count.
			/// </summary>
			private void OnCardViewClick(object viewModel)
			{
				var index = 0;
				foreach(var model in SlidingAdapter.ItemsSource)
				{
					if(model == viewModel)
						break;

					index++;
				}

				_isClick = true;
				SelectedIndex = index;
				_isClick = false;
			}

			#endregion
		}

		#region SnapHelper

		protected class CustomPagerSnapHelper : PagerSnapHelper
		{
			#region Constructors

			public CustomPagerSnapHelper()
			{}

			protected CustomPagerSnapHelper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
			{}

			#endregion

			#region Fields

			private RecyclerView _recyclerView;

			#endregion

			#region Material methods

			public override void AttachToRecyclerView(RecyclerView recyclerView)
			{
				base.AttachToRecyclerView(recyclerView);
				_recyclerView = recyclerView;
			}

			/// <summary>
			/// Replaces the pager fling. A fling with positive velocityX scrolls until the last
			/// visible page is centred on the screen; any other fling centres the first visible
			/// page. Returning true marks the fling as handled. Centring uses the display width,
			/// and the layout manager must be a LinearLayoutManager. Example: width 1080, last page
			/// 900 px wide with left edge 1000 gives an indent of 90 and a scroll of 910, so the
			/// page ends at 90..990.
			/// </summary>
			public override bool OnFling(int velocityX, int velocityY)
			{
				var layoutManager = (LinearLayoutManager)_recyclerView.GetLayoutManager();
				var lastPosition = layoutManager.FindLastVisibleItemPosition();
				var firstPosition = layoutManager.FindFirstVisibleItemPosition();

				var firstView = layoutManager.FindViewByPosition(firstPosition);
				var lastView = layoutManager.FindViewByPosition(lastPosition);

				var width = Application.Context.Resources.DisplayMetrics.WidthPixels;

				int px_widthLastView = lastView.Width;
				int indentFromBorderLastView = (width - px_widthLastView) / 2;

				int px_widthFirstView = firstView.Width;
				int indentFromBorderFirstView = (width - px_widthFirstView) / 2 + px_widthFirstView;

				var lastLeft = lastView.Left;
				var firstRight = firstView.Right;

				var distanceRightScroll = lastLeft - indentFromBorderLastView;
				var distanceLeftScroll = indentFromBorderFirstView - firstRight;

				if(velocityX > 0)
					_recyclerView.SmoothScrollBy(distanceRightScroll, 0);
				else
					_recyclerView.SmoothScrollBy(-distanceLeftScroll, 0);

				return true;
			}

			#endregion
		}

		/// <summary>
		/// Turns content scrolling into snapped-page positions. Depending on Behavior, it checks
		/// the snapped view on every scroll frame or only at idle. Separately, it raises EndScroll
		/// when settling turns into idle.
		/// </summary>
		protected class SnapOnScrollListener : RecyclerView.OnScrollListener
		{
			public event EventHandler EndScroll;

			#region Fields

			private SnapHelper _snapHelper;
			private Behavior _behavior;
			private bool _isInternal = false;
			private Action<int> _positionChangedAction;

			#endregion

			#region Constructors
			
			public SnapOnScrollListener(SnapHelper snapHelper, Behavior behavior, Action<int> onPositionChanged)
			{
				_snapHelper = snapHelper;
				_behavior = behavior;
				_positionChangedAction = onPositionChanged;
			}

			#endregion

			#region Properties

			private int _position = -1;
			/// <summary>
			/// Outside assignments only store the value. The callback fires only for changes found
			/// by FindNewPosition, which sets _isInternal around its assignment.
			/// </summary>
			public int Position
			{
				get { return _position; }
				set
				{
					_position = value;
					if (!_isInternal) return;
					_positionChangedAction(value);
				}
			}

			#endregion

			#region Material methods

			private int _prevScrollState = -1;

			public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
			{
				if (_behavior == Behavior.NOTIFY_ON_SCROLL)
					FindNewPosition(recyclerView);
			}

			public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
			{
				if (_behavior == Behavior.NOTIFY_ON_SCROLL_STATE_IDLE && newState == RecyclerView.ScrollStateIdle)
					FindNewPosition(recyclerView);

				// Only a settling-to-idle transition counts, so a drag that stops directly at idle
				// raises no EndScroll.
				if(_prevScrollState == RecyclerView.ScrollStateSettling && newState == RecyclerView.ScrollStateIdle)
					EndScroll?.Invoke(this, EventArgs.Empty);

				_prevScrollState = newState;
			}

			#endregion

			#region Created methods

			/// <summary>
			/// Reports the adapter position of the view the snap helper would settle on, and only
			/// when it differs from the last one. Repeated idle events on the same page therefore
			/// cause no callback, and the first snap always reports because Position starts at -1.
			/// </summary>
			private void FindNewPosition(RecyclerView recyclerView)
			{
				var layoutManager = recyclerView.GetLayoutManager();
				if (layoutManager == null)
					return;

				var snappedView = _snapHelper.FindSnapView(layoutManager);
				if (snappedView == null)
					return;

				var position = layoutManager.GetPosition(snappedView);
				if (position != Position)
				{
					_isInternal = true;
					Position = position;
					_isInternal = false;
				}
			}

			#endregion

			#region Inner classes

			public enum Behavior
			{
				NOTIFY_ON_SCROLL,
				NOTIFY_ON_SCROLL_STATE_IDLE,
			}

			#endregion
		}

		#endregion

		#endregion
	}
}
