/*
 * Builds the main tab: a banner pager, a news list, a closest-match slider, tables, best players
 * and a video list, then binds them to MainViewModel. OnCreateView runs the Init methods, which
 * find the views and assign the properties that OnViewCreated binds, so those properties are null
 * until it has run. While the fragment is resumed, a background loop advances the banner pager
 * every four seconds. The tables tab strip and the tables list follow each other's position, and
 * two flags keep them from triggering each other in a loop. The setter-only properties are binding
 * targets that react to view-model changes.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Tabs;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels.Main;
using Meldabex.Core.ViewModels.TabBar.Items;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Controls;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Droid.Phone.Views.TabBar;
using MvvmCross;
using Meldabex.Droid.Phone.Converters;
using Android.OS;
using Meldabex.Core.ViewModels.Main.Items;
using Meldabex.Core.ViewModels.Main.Items.ClosestMatch;
using AndroidX.AppCompat.App;
using Meldabex.API.Models;
using Android.Runtime;

namespace Meldabex.Droid.Phone.Views.Main
{
    public class MainFragment : LoaderFragment<MainViewModel>, ITabFragment
    {
        /// <summary>
        /// Passed to SpacesItemDecoration as raw pixels per side, so adjacent match cards sit 20 px
        /// apart.
        /// </summary>
        private const int MatchSliderSpace = 10;
        /// <summary>
        /// True only while OnTablesTabSelected is inside its SmoothScrollToPosition call;
        /// OnTablesScrolled returns early for callbacks raised during that call.
        /// </summary>
        private bool tablesTabManualSelected;
        /// <summary>
        /// True only while OnTablesScrolled is selecting a tab, so the OnTablesTabSelected callback
        /// raised by Select does not scroll the list back.
        /// </summary>
        private bool tablesScrolled;

        public TabType TabType => TabType.Main;

        public MvxViewPager TopSliderViewPager { get; set; }
        
        public PageIndicatorView TopSliderIndicator { get; set; }

        public TextView NewsTitle { get; set; }

        public TextView AllNews {
            get;
            set;
        }

        public MvxRecyclerView News { get; set; }

        public TabLayout TablesTabs { get; set; }
        public MvxRecyclerView Tables { get; set; }

        public TabLayout BestPlayersTabs { get; set; }
        public MvxRecyclerView BestPlayers { get; set; }

        public MvxRecyclerView MeldabexTV { get; set; }

        /// <summary>
        /// The last first-visible match position sent to the page indicator; it starts at 0 and
        /// lets SetMatchesSliderItem skip unchanged positions.
        /// </summary>
        private int _sliderItemIndex;

        private NestedScrollView _nestedScrollView;

        /// <summary>
        /// Resolved from the MvvmCross IoC container on first access, then cached in the field
        /// below.
        /// </summary>
        public IAppReviewService AppReviewService => appReviewService ??= Mvx.IoCProvider.Resolve<IAppReviewService>();

        private IAppReviewService appReviewService;

        #region 

        /// <summary>
        /// A new source is created in each OnResume and cancelled in OnPause, which ends that run
        /// of the auto-slide loop.
        /// </summary>
        CancellationTokenSource autoSlideCancellationTokenSource;

        #endregion 

        public MainFragment() : base(Resource.Layout.page_main, 2131165679)
        {
            StatusBarType = StatusBarType.White;
        }

        public override void OnResume()
        {
            base.OnResume();
            // A fresh source is needed because the previous one was cancelled in OnPause. The loop
            // runs on the thread pool and hands page changes to the UI thread.
            autoSlideCancellationTokenSource = new CancellationTokenSource();
            Task.Run(async () => await RunAutoSlide(autoSlideCancellationTokenSource.Token), autoSlideCancellationTokenSource.Token);
            AppReviewService.RequestReviewIfNeeded();
        }

        public override void OnPause()
        {
            base.OnPause();
            // The loop sees the cancellation at its next check, after the current four-second
            // delay finishes, because the delay is not given the token.
            autoSlideCancellationTokenSource.Cancel();
        }

        private async Task RunAutoSlide(CancellationToken ct)
        {
            while (true)
            {
                if (ct.IsCancellationRequested)
                {
                    return;
                }

                // Four seconds pass between banner advances.
                await Task.Delay(4000);

                if (TopSliderViewPager != null)
                {
                    // The index wraps around: with three page views it goes 0, 1, 2, 0. ChildCount
                    // is the number of page views the pager holds, and InitTopSlider's large
                    // OffscreenPageLimit keeps pages attached.
                    var currentPosition = TopSliderViewPager.CurrentPageIndex;
                    if (currentPosition < TopSliderViewPager.ChildCount - 1)
                    {
                        currentPosition++;
                    }
                    else
                    {
                        currentPosition = 0;
                    }

                    if (Activity != null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            // This check is repeated on the UI thread because the pager may have
                            // been emptied since the index was computed. An empty pager is left
                            // unchanged.
                            if (TopSliderViewPager != null && TopSliderViewPager.ChildCount > 0)
                            {                                
                                TopSliderViewPager.CurrentPageIndex = currentPosition;
                            }                            
                        });
                    } 
                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // The titles list is part of the hosting activity, not of this fragment's layout. It
            // is made visible only if the activity has it.
            var toolbar = Activity.FindViewById<MvxRecyclerView>(Resource.Id.titles);
            if (toolbar != null)
            {
                toolbar.Visibility = ViewStates.Visible;
            }
            
            InitTopSlider(view);
            InitNews(view);
            InitClosestMatch(view);
            InitTables(view);
            InitBestPlayers(view);
            InitMeldabexTv(view);
            return view;
        }

        #region InitMethods

        private void InitClosestMatch(View view)
        {
            MatchSliderPageIndicator = view.FindViewById<PageIndicatorLayout>(Resource.Id.matchSliderProgress);
            MatchSlider = view.FindViewById<MvxRecyclerView>(Resource.Id.matchSlider);
            MatchSliderLayout = view.FindViewById<FrameLayout>(Resource.Id.matchSliderLayout);
            MatchSlider.AddItemDecoration(new SpacesItemDecoration(MatchSliderSpace));
            MatchSlider.SetLayoutManager(new MvvmCross.DroidX.RecyclerView.MvxGuardedLinearLayoutManager(Activity)
            {
                Orientation = LinearLayout.Horizontal,
                ReverseLayout = false
            });

            var adapter = new RecycleViewBindableAdapter(BindingContext as IMvxAndroidBindingContext);
            // Picks a layout and view holder by item view-model type, so before-game, in-game and
            // after-game matches can share one list.
            adapter.ItemTemplateSelector = new TemplateSelector()
                .AddElement<ClosestMatchBeforeGameItemVm, ClosestMatchBeforeGameItemViewHolder>(Resource.Layout.item_closest_match_before_game)
                .AddElement<ClosestMatchAfterGameItemVm, ClosestMatchAfterGameItemViewHolder>(Resource.Layout.item_closest_match_after_game)
                .AddElement<ClosestMatchInGameItemVm, ClosestMatchInGameItemViewHolder>(Resource.Layout.item_closest_match_in_game);
            MatchSlider.SetAdapter(adapter);
            // Each fling settles with the nearest card centred.
            new LinearSnapHelper().AttachToRecyclerView(MatchSlider);
            MatchSlider.SetRecycledViewPool(new RecyclerView.RecycledViewPool());
            // Both the scroll-state callback and the scroll callback refresh the indicator; the
            // scroll callback also resizes the container.
            var matchesScrollListener = new RecyclerOnScrollChangeListener(OnMatchesScrollStateChanged, OnMatchesScrolled);
            MatchSlider.AddOnScrollListener(matchesScrollListener);
        }

        private void OnMatchesScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            SetMatchesSliderItem();
        }

        /// <summary>
        /// Blends the container height between the first and last visible cards as the user
        /// scrolls. Despite the variable names, both positions come from the partially visible
        /// finders, and the method returns when either one is -1.
        /// </summary>
        private void OnMatchesScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            SetMatchesSliderItem();

            var layoutManager = (LinearLayoutManager)recyclerView.GetLayoutManager();
            var firstCompleteVisibleItem = layoutManager.FindFirstVisibleItemPosition();
            if (firstCompleteVisibleItem == -1)
            {
                return;
            }
            var currentView = layoutManager.FindViewByPosition(firstCompleteVisibleItem);
            var lastCompleteVisibleItem = layoutManager.FindLastVisibleItemPosition();
            if (lastCompleteVisibleItem == -1)
            {
                return;
            }
            var lastView = layoutManager.FindViewByPosition(lastCompleteVisibleItem);

            var firstItemHeight = currentView.MeasuredHeight;
            var lastItemHeight = lastView.MeasuredHeight;

            // The offset modulo the list width gives progress within the current width step. For
            // example, an offset of 1620 in a 1080 px list gives 540 / 1080 = 0.5.
            var percent = (float)(recyclerView.ComputeHorizontalScrollOffset() % recyclerView.MeasuredWidth) / recyclerView.MeasuredWidth;

            var differenceHeight = firstItemHeight - lastItemHeight;
            // With a first card of 400 px, a last card of 500 px and a percent of 0.5, the
            // difference is -100 and the new height is 400 + 50 = 450.
            var newHeight = (int)(firstItemHeight - differenceHeight * percent);

            // A fixed 58 dp is added above the card height, converted to pixels for the screen
            // density.
            newHeight += 58f.DpToPx();

            // Changing a field of LayoutParameters does not trigger layout by itself, so
            // RequestLayout follows.
            MatchSliderLayout.LayoutParameters.Height = newHeight;
            MatchSliderLayout.RequestLayout();
        }

        /// <summary>
        /// Change item pagination state.
        /// </summary>
        private void SetMatchesSliderItem()
        {
            // Uses the first partially visible position. -1 means no item is visible and is
            // ignored. The indicator is updated only when the position actually changes.
            var lm = MatchSlider.GetLayoutManager() as LinearLayoutManager;
            var firstVisible = lm.FindFirstVisibleItemPosition();

            if (firstVisible > -1)
            {
                if (firstVisible != _sliderItemIndex)
                {
                    _sliderItemIndex = firstVisible;
                    MatchSliderPageIndicator.ChangeSelectedItem(_sliderItemIndex);
                }
            }
        }

        #region Bindable properties

        /// <summary>
        /// These three properties are assigned in InitClosestMatch and used by the scroll handlers
        /// and binding setters below.
        /// </summary>
        public FrameLayout MatchSliderLayout { get; set; }

        public MvxRecyclerView MatchSlider { get; set; }

        public PageIndicatorLayout MatchSliderPageIndicator { get; set; }
        #endregion

        #endregion

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Kept for ScrollToTop. It stays null until this method runs.
            _nestedScrollView = view.FindViewById<NestedScrollView>(Resource.Id.scrollView);
            var set = this.CreateBindingSet<MainFragment, MainViewModel>();
            // Binds by name to the setter-only TopSlider property, so each new BannerItems value
            // reassigns the pager.
            set.Bind()
                .For(nameof(TopSlider))
                .To(vm => vm.BannerItems);

            set.Bind<MvxRecyclerView>(MatchSlider)
                .For(v => v.ItemsSource)
                .To(vm => vm.ClosestMatches);

            set.Bind<MvxRecyclerView>(MatchSlider)
                .For(v => v.ItemClick)
                .To(vm => vm.ClosestMatchesSelectionCommand);

            // The same ClosestMatches value also sets the indicator's page count through
            // MatchSliderPageIndicatorSize.
            set.Bind<MainFragment>(this)
                .For(nameof(MatchSliderPageIndicatorSize))
                .To(vm => vm.ClosestMatches);

            set.Bind<MainFragment>(this)
                .For(nameof(MostClosestMatchPosition))
                .To(vm => vm.MostClosestMatchPosition);

            set.Bind<TextView>(NewsTitle)
                .For(v => v.BindText())
                .To(vm => vm.NewsText);

            set.Bind<MvxRecyclerView>(News)
                .For(v => v.ItemsSource)
                .To(vm => vm.NewsItems);

            set.Bind<MvxRecyclerView>(News)
                .For(v => v.ItemClick)
                .To(vm => vm.NewsSelectionCommand);

            // The list's visibility follows the same Items value that fills it.
            set.Bind(MeldabexTV)                
                .For(v => v.BindVisible())
                .To(vm => vm.MeldabexTv.Items);

            set.Bind<MvxRecyclerView>(MeldabexTV)
               .For(v => v.ItemsSource)
               .To(vm => vm.MeldabexTv.Items);

            set.Bind<MvxRecyclerView>(MeldabexTV)
               .For(v => v.ItemClick)
               .To(vm => vm.MeldabexTv.SelectionChangedCmd);

            // "Tabs" is a custom binding target. The converter turns each group into a tab title,
            // so tab index and list position line up, which the scroll and tab sync depends on.
            set.Bind(TablesTabs)
                .For("Tabs")
                .To(vm => vm.TablesFrameVM.SelectedItem.Items)
                .WithConversion(new TTGroupItemsToTabsTitleConverter());                

            set.Bind<MvxRecyclerView>(Tables)
                .For(v => v.ItemsSource)
                .To(vm => vm.TablesFrameVM.SelectedItem.Items);

            set.Bind<MvxRecyclerView>(Tables)
                .For(v => v.ItemClick)
                .To(vm => vm.TablesFrameVM.SelectionChangedCmd);            

            // Tab positions here index CategoryItems in OnBestPlayerTabSelected, so tab order must
            // match that collection.
            set.Bind(BestPlayersTabs)
                .For("Tabs")
                .To(vm => vm.BestPlayers.CategoryItems)
                .WithConversion(new BestPlayersToTabsTitleConverter());

            // None of the bindings above take effect until Apply is called.
            set.Apply();
        }        

        private void InitTopSlider(View view)
        {     
            TopSliderViewPager = view.FindViewById<MvxViewPager>(Resource.Id.slidePager);

            // A large offscreen limit keeps banner pages attached, which the auto-slide loop
            // relies on when it reads ChildCount.
            TopSliderViewPager.Adapter = new MvxPagerAdapter(Activity, BindingContext, ChildFragmentManager, false, false);
            TopSliderViewPager.ItemTemplateId = Resource.Layout.item_banner;
            TopSliderViewPager.OffscreenPageLimit = 100;
                        
            TopSliderIndicator = view.FindViewById<PageIndicatorView>(Resource.Id.slideIndicator);
        }

        private void InitNews(View view)
        {
            NewsTitle = view.FindViewById<TextView>(Resource.Id.titNews);
            News = view.FindViewById<MvxRecyclerView>(Resource.Id.news);
            AllNews = view.FindViewById<TextView>(Resource.Id.allNews);
            // Turning off nested scrolling makes this list stop taking part in nested scrolls, so
            // the outer NestedScrollView moves the page.
            News.NestedScrollingEnabled = false;
            News.Adapter = new RecycleViewBindableAdapter((IMvxAndroidBindingContext)BindingContext);
            News.ItemTemplateSelector = new TemplateSelector()
              .AddElement<Meldabex.Core.ViewModels.News.Items.NewsItemVm, Meldabex.Droid.Phone.Adapters.ViewHolders.NewsItemViewHolder>(Resource.Layout.item_news);
        }

        private void InitTables(View view)
        {
            TablesTabs = view.FindViewById<TabLayout>(Resource.Id.tables_tabLayout);
            TablesTabs.AddOnTabSelectedListener(new TabSelectedListener(OnTablesTabSelected));

            Tables = view.FindViewById<MvxRecyclerView>(Resource.Id.tables);
            new LinearSnapHelper().AttachToRecyclerView(Tables);

            // A view-level scroll listener needs API 23. Older versions use the tree observer,
            // which fires for scrolls anywhere in the window, so the handlers read the position
            // themselves instead of using deltas.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                Tables.SetOnScrollChangeListener(new Base.Listeners.OnScrollChangeListener(OnTablesScrolled));
            }
            else
            {
                Tables.ViewTreeObserver.AddOnScrollChangedListener(new Base.Listeners.OnTreeScrollChangedListener(OnTablesScrolled));
            }

            Tables.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Horizontal, false));
            // The adapter reports a position through ItemsChanged; see that method.
            Tables.Adapter = new PartWidthRecyclerViewBindableAdapter(Tables, (IMvxAndroidBindingContext)BindingContext)
            {
                ItemsChanged = ItemsChanged
            };
            Tables.ItemTemplateSelector = new TemplateSelector()
                .AddElement<Meldabex.Core.ViewModels.Main.Frames.Tables.TableTeamGroupItemVm, Meldabex.Droid.Phone.Adapters.ViewHolders.TableTeamGroupItemViewHolder>(Resource.Layout.item_table_title)
                .AddElement<Meldabex.Core.ViewModels.Main.Frames.Tables.TableMatchGroupItemVm, Meldabex.Droid.Phone.Adapters.ViewHolders.TableMatchGroupItemViewHolder>(Resource.Layout.item_group);
        }

        /// <summary>
        /// Selects the matching tab and scrolls the list to that position; -1 means there is
        /// nothing to select. If the tab was not already selected, Select also raises
        /// OnTablesTabSelected, which starts its own smooth scroll.
        /// </summary>
        private void ItemsChanged(int position)
        {
            if (position == -1)
            {
                return;
            }
            // выбираем таб
            TablesTabs?.GetTabAt(position)?.Select();
            Tables?.SmoothScrollToPosition(position);  
        }
        
        private void InitBestPlayers(View view)
        {
            BestPlayersTabs = view.FindViewById<TabLayout>(Resource.Id.bestPlayers_tabLayout);
            BestPlayersTabs.AddOnTabSelectedListener(new TabSelectedListener(OnBestPlayerTabSelected));

            BestPlayers = view.FindViewById<MvxRecyclerView>(Resource.Id.bestPlayers);            
            new LinearSnapHelper().AttachToRecyclerView(BestPlayers);
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                BestPlayers.SetOnScrollChangeListener(new Base.Listeners.OnScrollChangeListener(OnBestPlayerScrolled));
            }            
            else
            {
                BestPlayers.ViewTreeObserver.AddOnScrollChangedListener(new Base.Listeners.OnTreeScrollChangedListener(OnBestPlayerScrolled));
            }            

            BestPlayers.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Horizontal, false));
        }

        private void InitMeldabexTv(View view)
        {
            MeldabexTV = view.FindViewById<MvxRecyclerView>(Resource.Id.meldabexTV);            
            new LinearSnapHelper().AttachToRecyclerView(MeldabexTV);
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                MeldabexTV.SetOnScrollChangeListener(new Base.Listeners.OnScrollChangeListener(OnMeldabexTVScrolled));
            }            
            else
            {
                MeldabexTV.ViewTreeObserver.AddOnScrollChangedListener(new Base.Listeners.OnTreeScrollChangedListener(OnMeldabexTVScrolled));
            }            

            MeldabexTV.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Horizontal, false));
        }

        /// <summary>
        /// Maps the first fully visible table to its tab. While a snap is in progress no item may
        /// be fully visible, giving -1, and nothing changes.
        /// </summary>
        private void OnTablesScrolled()
        {
            if (tablesTabManualSelected)
            {
                return;
            }

            var lm = Tables.GetLayoutManager() as LinearLayoutManager;
            var index = lm.FindFirstCompletelyVisibleItemPosition();
            if (index != -1)
            {
                tablesScrolled = true;
                TablesTabs?.GetTabAt(index)?.Select();
                tablesScrolled = false;
            }
        }

        /// <summary>
        /// Scrolls the list to the tapped tab's position, unless the selection came from
        /// OnTablesScrolled.
        /// </summary>
        private void OnTablesTabSelected(TabLayout.Tab obj)
        {
            if (tablesScrolled)
            {
                return;
            }

            tablesTabManualSelected = true;
            Tables.SmoothScrollToPosition(obj.Position);
            tablesTabManualSelected = false;
        }

        /// <summary>
        /// Sends the first fully visible player index to the view model. It fires on every scroll
        /// callback, so the same index can be sent many times.
        /// </summary>
        private void OnBestPlayerScrolled()
        {
            var lm = BestPlayers.GetLayoutManager() as LinearLayoutManager;
            var index = lm.FindFirstCompletelyVisibleItemPosition();
            if (index != -1)
            {
                ViewModel.BestPlayers.FocusedPlayerIndexChangedCmd.Execute(index);
            }
        }

        /// <summary>
        /// Works like OnBestPlayerScrolled, but for the video list and its focused-video command.
        /// </summary>
        private void OnMeldabexTVScrolled()
        {
            var lm = MeldabexTV.GetLayoutManager() as LinearLayoutManager;
            var index = lm.FindFirstCompletelyVisibleItemPosition();
            if (index != -1)
            {
                ViewModel.MeldabexTv.FocusedVideoIndexChangedCmd.Execute(index);
            }
        }

        /// <summary>
        /// The tab position selects the category from CategoryItems, and the list then returns to
        /// its first item for the new category.
        /// </summary>
        private void OnBestPlayerTabSelected(TabLayout.Tab obj)
        {
            var category = ViewModel.BestPlayers.CategoryItems[obj.Position];
            ViewModel.BestPlayers.CategorySelectionChangedCmd.Execute(category);
            BestPlayers.SmoothScrollToPosition(0);
        }

        /// <summary>
        /// Scrolls the whole page to the top; before OnViewCreated it does nothing.
        /// </summary>
        public void ScrollToTop()
        {
            _nestedScrollView?.ScrollTo(0, 0);
        }

        /// <summary>
        /// ItemsSource is set before SetViewPager, so the indicator is linked after the new pages
        /// exist. The click command is read from ViewModel each time.
        /// </summary>
        public IEnumerable<MainBannerItemVm> TopSlider
        {
            set
            {
                TopSliderViewPager.ItemsSource = value;
                TopSliderViewPager.ItemClick = ViewModel.BannerSelectionCommand;
                TopSliderIndicator.SetViewPager(TopSliderViewPager);
            }
        }

        /// <summary>
        /// A null collection gives zero pages. The stored index is selected again so the indicator
        /// keeps its place when the list is replaced.
        /// </summary>
        public ICollection<BaseClosestMatchItemVm> MatchSliderPageIndicatorSize
        {
            set
            {
                MatchSliderPageIndicator.InitPaging(value?.Count ?? 0, 0);
                MatchSliderPageIndicator.ChangeSelectedItem(_sliderItemIndex);
            }
        }

        /// <summary>
        /// Heights are in dp, with 32 added before conversion: Middle gives 504 dp, and an unlisted
        /// size gives 32 dp. Assigning LayoutParameters back to the view requests a new layout.
        /// </summary>
        public ClosestMatchSize ClosestMatchSliderSize
        {
            set
            {
                var matchSliderHeight = value switch
                {
                    ClosestMatchSize.Small => 404,
                    ClosestMatchSize.Middle => 472,
                    ClosestMatchSize.Large => 640,
                    _ => 0,
                };

                var layoutParams = MatchSlider.LayoutParameters;
                layoutParams.Height = (matchSliderHeight + 32).DpToPx();
                MatchSlider.LayoutParameters = layoutParams;
            }
        }

        /// <summary>
        /// A null position is ignored. ScrollToPosition jumps straight to the card without
        /// animation.
        /// </summary>
        public int? MostClosestMatchPosition
        {
            set
            {
                if (value is null)
                {
                    return;
                }

                MatchSlider.ScrollToPosition(value!.Value);
            }
        }
    }
}
