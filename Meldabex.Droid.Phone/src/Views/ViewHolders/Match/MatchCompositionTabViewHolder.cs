/*
 * Hosts the composition tab card: a header row of team tabs and a horizontally scrolling row of
 * team pages, both fed the same view-model items. SelectedIndex is the shared state, bound from
 * the view model to the header adapter, the content adapter and this holder. Setting it writes
 * back to the view model and smooth-scrolls to that page unless a touch is in progress. A touch
 * listener judges drag direction to let the parent take edge swipes and snaps to page 0 or 1 on
 * release. Update must run after binding to attach items once and size the row.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Meldabex.Core.ViewModels.Matches.Match.Items.Composition;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Listeners;
using Meldabex.Droid.Phone.Views.Matches.Match;
using Meldabex.Droid.Phone.Views.ViewHolders.Match.CompositionTab;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match
{
	public class MatchCompositionTabViewHolder : CardViewHolder<MatchCompositionTabViewModel>, IVisibleViewHolder, IMatchBottomTab
	{
		/// <summary>
		/// -1 means no page selected. The content adapter ignores it when scrolling to top.
		/// </summary>
		private int _selectedIndex = -1;
		public int SelectedIndex
		{
			get => _selectedIndex;
			set
			{
				_selectedIndex = value;
				// Listeners are notified on every assignment, even when the value is unchanged.
				OnSelectionIndexChanged?.Invoke(this, EventArgs.Empty);

				if(ViewModel != null)
					ViewModel.SelectedIndex = value;

				// While a finger is down the user drives the scroll, so an automatic scroll here
				// would fight the gesture.
				if (_currentlyTouching)
					return;

				// Post defers the scroll until the view has a measured width. Each page is one
				// view width wide, so index 1 on a 360-pixel view scrolls to x = 360.
				contentScrollView?
					.Post(() => contentScrollView.SmoothScrollTo(contentScrollView.Width * _selectedIndex, 0));
			}
		}

		public event EventHandler OnSelectionIndexChanged;

		public bool Reloading
		{
			set
			{
				// A reload ends any tracked touch, so the next index change can scroll again.
				if (value == true)
					_currentlyTouching = false;
			}
		}

		public Func<bool> CanScroll
		{
			get => adapter.CanScroll;
			set => adapter.CanScroll = value;
		}

		public bool CanScrollHorizontaly()
		{
			return _canScrollParentHorizontally;
		}

		private TextView noInformationTextView;
		private TextView placementOfPlayersTextView;
		private BindableLinearLayout headerLinearLayout;
		private BindableLinearLayout contentLinearLayout;
		private HorizontalScrollView contentScrollView;

		private MatchCompositionTabLinearLayoutAdapter adapter;

		private bool _canScrollParentHorizontally = true;
		private bool _isInitialized = false;
		private bool _currentlyTouching = false;
		private float startX;
		private float lastX;
		/// <summary>
		/// Starts false, so no direction decision is made during the very first drag. It is set
		/// when each gesture ends and cleared once the direction is judged in the next drag.
		/// </summary>
		private bool needToDeterminantScrollingDirection = false;
		private SelectableBindableLinearLayoutAdapter headeAdapter;

		public MatchCompositionTabViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
		{
		}

		protected override void DoInit(View view)
		{
			base.DoInit(view);
			_canScrollParentHorizontally = true;
			noInformationTextView = view.FindViewById<TextView>(Resource.Id.noInformationTextView);
			placementOfPlayersTextView = view.FindViewById<TextView>(Resource.Id.placementOfPlayersTextView);
			headerLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.headerRecyclerView);
			contentLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.contentRecyclerView);
			contentScrollView = view.FindViewById<HorizontalScrollView>(Resource.Id.contentViewPager);
			contentScrollView.SetOnTouchListener(new ViewOnTouchListener(ContentScrollViewOnTouchListener));

			headerLinearLayout.Adapter = headeAdapter = new SelectableBindableLinearLayoutAdapter(view.Context, (IMvxAndroidBindingContext)BindingContext);
			headerLinearLayout.ItemTemplateSelector = new TemplateSelector()
					.AddElement<CompositionTeamTabItemViewModel, CompositionTabTeamTabHeaderItemViewHolder>(Resource.Layout.composition_tab_team_tab_header_item_layout)
					.AddElement<CompositionTeamTabItemViewModel2, CompositionTabTeamTabHeaderItemViewHolder>(Resource.Layout.composition_tab_team_tab_header_item_layout)
				;

			adapter = new MatchCompositionTabLinearLayoutAdapter(view.Context, (IMvxAndroidBindingContext)BindingContext);
			adapter.OnFirstViewHolderCreated = () => placementOfPlayersTextView.Visibility = ViewStates.Visible;
			contentLinearLayout.Adapter = adapter;
			contentLinearLayout.ItemTemplateSelector = new TemplateSelector()
					.AddElement<CompositionTeamTabItemViewModel, CompositionTabTeamTabContentItemViewHolder>(Resource.Layout.composition_tab_team_tab_content_item_layout)
					.AddElement<CompositionTeamTabItemViewModel2, CompositionTabTeamTabContentItemViewHolder2>(Resource.Layout.composition_tab_team_tab_content_item_layout)
				;

			contentScrollView.SetOnScrollChangeListener(new ViewOnScrollChangedListener((v, scrollX, scrollY, oldScrollX, oldScrollY) =>
			{
				// A scrollX of 0 or of the full view width means the row rests on page 0 or page
				// 1. A jump of more than one pixel per callback counts as active scrolling, and
				// smaller steps count as settling.
				if (v.Width == scrollX || scrollX == 0)
				{
					_currentlyTouching = false;
					// Self-assignment reruns the setter, which now posts a smooth scroll to snap
					// onto the current page.
					SelectedIndex = SelectedIndex;
				}
				else if (Math.Abs(scrollX - oldScrollX) > 1)
				{
					_currentlyTouching = true;
				}
				else
				{
					_currentlyTouching = false;
					SelectedIndex = SelectedIndex;
				}
			}));
		}

		protected override void BindData()
		{
			// Disposing the set at the end of the method applies all the bindings.
			using var set = CreateBindingSet();
			set.Bind(headeAdapter)
				.For(v => v.SelectedIndex)
				.To(vm => vm.SelectedIndex)
				.OneWay();


			set.Bind(adapter)
				.For(v => v.SelectedIndex)
				.To(vm => vm.SelectedIndex)
				.OneWay();

			// Unlike the adapter bindings, this one omits OneWay, and its setter also writes the
			// view model directly.
			set.Bind(this)
				.For(v => v.SelectedIndex)
				.To(vm => vm.SelectedIndex);

			set.Bind(placementOfPlayersTextView)
				.For(v => v.Text)
				.To(vm => vm.PlacementOfPlayers);

			set.Bind(this)
				.For(nameof(Reloading))
				.To(vm => vm.Reloading);
		}

		private bool ContentScrollViewOnTouchListener(View view, MotionEvent e)
		{
			Console.WriteLine(e.ActionMasked);
			switch (e.ActionMasked)
			{
				case MotionEventActions.Down:
					_currentlyTouching = true;
					break;
				case MotionEventActions.Move:
					_currentlyTouching = true;
					
					// A lastX of 0 marks the first move of a gesture, which records where the drag
					// began.
					if(lastX == 0)
                    {
						startX = e.RawX;
                    }
					else
                    {
						if (!needToDeterminantScrollingDirection)
							break;

						needToDeterminantScrollingDirection = false;

						// At the left edge dragging right, or at the right edge (scrollX equal to
						// the view width) dragging left, the drag leaves the content, so the
						// parent may intercept the swipe. Otherwise the parent is kept out.
						if(IsScrollingOutOfContent(view, e))
                        {
							_canScrollParentHorizontally = true;
							contentScrollView.Parent.RequestDisallowInterceptTouchEvent(false);
                        }
                        else
                        {
							_canScrollParentHorizontally = false;
                        }
                    }

					lastX = e.RawX;
					
					break;
				case MotionEventActions.Cancel:
					_currentlyTouching = false;
					lastX = 0;
					needToDeterminantScrollingDirection = true;
					break;
				case MotionEventActions.Up:
					_currentlyTouching = false;
					// The page is chosen by net direction, and only two pages are handled. For
					// example, startX 300 and release at 120 select page 1, and a release at 400
					// selects page 0.
					SelectedIndex = e.RawX < startX ? 1 : 0;
					lastX = 0;
					needToDeterminantScrollingDirection = true;
					break;
				default:
					lastX = e.RawX;
					break;
			}
			// Returning true consumes the event before the scroll view's own touch handling.
			return _canScrollParentHorizontally;
		}

		private bool IsScrollingOutOfContent(View view, MotionEvent e)
		{
			return (contentScrollView.ScrollX == 0 && startX < e.RawX) || (contentScrollView.ScrollX == view.Width && startX > e.RawX);
		}

		public void Update()
		{
			// Each call resets touch tracking and blocks parent horizontal scrolling until the
			// next drag decides otherwise.
			lastX = 0;
			_currentlyTouching = false;
			_canScrollParentHorizontally = false;

			// Applied only once a view model is bound.
			if (ViewModel != null)
				SelectedIndex = ViewModel.SelectedIndex;

			// Items are attached only on the first call with a bound view model. Later calls only
			// re-apply the index.
			if (_isInitialized)
				return;

			if (ViewModel == null)
				return;

			_isInitialized = true;

			noInformationTextView.Visibility = ViewModel.IsAvailableItems.ToInvertedVisibility();

			headerLinearLayout.ItemsSource = ViewModel.Items;
			contentLinearLayout.ItemsSource = ViewModel.Items;

			_isInitialized = true;

			var layoutParameters = contentLinearLayout.LayoutParameters;
			// The row's width is the item count times the card width. For example, 2 teams on a
			// 360-pixel card give 720, so each page gets one card width.
			layoutParameters.Width = ViewModel.Items.Count * ItemView.Width;
			contentLinearLayout.LayoutParameters = layoutParameters;
		}

		public void ScrollToTop()
		{
			adapter.ScrollToTop();
		}
	}

	/// <summary>
	/// Header adapter that redraws every item when the selection changes and tells each new header
	/// holder whether its position is the selected one.
	/// </summary>
	public class SelectableBindableLinearLayoutAdapter : BindableLinearLayoutAdapter
	{
		/// <summary>
		/// Starting at -2 keeps it from matching the unselected index -1 before any view is built.
		/// </summary>
		private int _lastInitializedViewPosition = -2;
		private int _selectedIndex = -1;
		
		public int SelectedIndex
		{
			get => _selectedIndex;
			set
			{
				// Repeated values are ignored to avoid needless redraws.
				if (_selectedIndex == value)
					return;

				_selectedIndex = value;
				NotifyDataSetChanged();
			}
		}

		public SelectableBindableLinearLayoutAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext)
		{
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// Recording the position first lets a holder created during this call compare it with
			// SelectedIndex.
			_lastInitializedViewPosition = position;

			return base.GetView(position, convertView, parent);
		}

		protected override MvxRecyclerViewHolder CreateViewHolder(ViewGroup parent, int viewType)
		{
			var viewHolder = base.CreateViewHolder(parent, viewType);

			if (viewHolder is Meldabex.Droid.Phone.Base.Controls.SlidingTabs.IHeaderTabViewHolder headerTabViewHolder)
			{
				headerTabViewHolder.UpdateUI(_lastInitializedViewPosition == SelectedIndex);
			}

			return viewHolder;
		}
	}
}
