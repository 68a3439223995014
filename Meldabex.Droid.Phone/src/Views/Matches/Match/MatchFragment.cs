/*
 * Builds the match detail screen: a scrolling header that shows the two teams, the score, the date
 * and the time, a block of betting coefficients, promo banners, a row of match events and goal
 * lists, and a tabbed content area below. OnCreateView inflates the view through the base class,
 * finds every view in InitializeControls, then wires MvvmCross bindings in Bind; the order matters
 * because the bindings target the fields that InitializeControls fills. Bound write-only
 * properties react to view-model changes, and the MatchStatus setter re-styles the screen by
 * reading the view model directly. The AppBarLayout offset drives a compact header that fades and
 * slides in as the screen collapses. Taps on the banners and coefficient cards are forwarded to
 * the Winline section's commands.
 */
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.CardView.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.AppBar;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Extensions;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.Views;
using Meldabex.API.Models;
using static Meldabex.Core.ViewModels.Frames.ScoreFrame;
using Meldabex.Core.ViewModels.Matches.Match;
using Meldabex.Core.ViewModels.Matches.Match.Items;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Controls.SlidingTabs;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Converters.Tables;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Droid.Phone.Views.ViewHolders.Match;
using Color = Android.Graphics.Color;
using MvvmCross.DroidX;
using System;
using Meldabex.Core.ViewModels.Matches;
using MvvmCross;
using Meldabex.Core.ViewModels.Frames;
using System.Linq;

namespace Meldabex.Droid.Phone.Views.Matches.Match
{
    /// <summary>
    /// Fragment for the match screen, with MatchViewModel as its view model and a loader view
    /// supplied by the base class.
    /// </summary>
    public class MatchFragment : LoaderFragment<MatchViewModel>
    {


        View backView;

        View shareView;

        ImageView homeTeamLogoBackgroundImageView;
        ImageView headerViewHomeTeamLogoBackgroundImageView;
        ImageView onTheRoadTeamLogoBackgroundImageView;
        ImageView headerViewOnTheRoadTeamLogoBackgroundImageView;

        GlideImageView homeTeamLogoImageView;
        GlideImageView headerViewHomeTeamLogoImageView;
        GlideImageView onTheRoadTeamLogoImageView;
        GlideImageView headerViewOnTheRoadTeamLogoImageView;

        TextView firstTopRightTextView;
        TextView secondTopRightTextView;
        TextView headerViewFirstTopRightTextView;
        TextView headerViewSecondTopRightTextView;

        TextView tournamentTextView;
        TextView tournamentStageTextView;

        TextView homeTeamNameTextView;
        TextView onTheRoadTeamNameTextView;

        TextView homeTeamScoreTextView;
        TextView onTheRoadTeamScoreTextView;
        TextView headerViewHomeTeamScoreTextView;
        TextView headerViewOnTheRoadTeamScoreTextView;

        TextView p1ValueTextView;
        TextView xValueTextView;
        TextView p2ValueTextView;
        TextView winlineTextView;

        FrameLayout showMatchConstraintLayoutFrame;
        ConstraintLayout freebetConstraintLayout;
        ConstraintLayout showMatchConstraintLayout;

        ImageView nowIndicatorImageView;
        ImageView headerViewNowIndicatorImageView;
        ImageView iconLogoWinline;

        CardView secondKoef;
        CardView firstKoef;
        CardView thirdKoef;

        MvxFrameControl adfoxFrameControl;

        View headerView;

        MvxRecyclerView eventsRecyclerView;

        MvxRecyclerView homeTeamGoalsRecyclerView;
        MvxRecyclerView onTheRoadTeamGoalsRecyclerView;

        ConstraintLayout winlineConstraintLayout;

        SlidingTabsView slidingTabsView;
        MatchTabsViewAdapter matchTabsAdapter;
        View headerBottomLineView;
        View loadingBackgroundView;

        ConstraintLayout headerViewConstraintLayout;
        LinearLayout headerViewScorePanel;

        MvxSwipeRefreshLayout swipeRefreshLayout;
        VelocityTracker velocityTracker;

        enum StateTabs { Top, Middle, Bottom }

        private bool _canScrollTab;
        /// <summary>
        /// Converted once, when the fragment is constructed, using the DpToPx extension.
        /// </summary>
        private readonly int MaxHeightHeaderView = 70.DpToPx();
        private readonly int DefaultHeightHeaderView = 56.DpToPx();

        /// <summary>
        /// Passes the layout and the id of its loading view to the base fragment, and turns off the
        /// base class's SetupStatusBar flag for this screen.
        /// </summary>
        public MatchFragment() : base(Resource.Layout.activity_match, Resource.Id.match_loadingView)
        {
            SetupStatusBar = false;
        }

        #region Visible properties
        /// <summary>
        /// Write-only and bound to InfoSection.IsOurTeamHomeMatch. When true, the first card is
        /// highlighted and the third is reset; when false, the reverse. The middle card is given
        /// the default border once, in InitializeControls, and is not touched here.
        /// </summary>
        public bool IsOurTeamHomeMatch
        {
            set
            {
                if (value)
                {
                    SetDefaultBorderForKoef(thirdKoef);
                    SetHighlightedBorderForKoef(firstKoef);
                }
                else
                {
                    SetDefaultBorderForKoef(firstKoef);
                    SetHighlightedBorderForKoef(thirdKoef);
                }
            }
        }

        /// <summary>
        /// The bound value is ignored. The setter only acts as a trigger whenever
        /// InfoSection.Status changes, and UpdateUI then reads the status and the other flags
        /// straight from ViewModel.
        /// </summary>
        public MatchStatus MatchStatus
        {
            set
            {
                UpdateUI();
            }
        }

        /// <summary>
        /// Turns off pull-to-refresh while the view model is loading. The app bar offset handler
        /// also writes Enabled, so whichever of the two runs last decides the state.
        /// </summary>
        public bool Loading
        {
            set
            {
                swipeRefreshLayout.Enabled = !value;
            }
        }
        #endregion


        /// <summary>
        /// The base call inflates the layout. InitializeControls must run before Bind, because Bind
        /// reads the fields that InitializeControls assigns.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            InitializeControls(view);
            Bind();
            return view;
        }

        void InitializeControls(View view)
        {
            var appBarLayout = view.FindViewById<AppBarLayout>(Resource.Id.appBarLayout);
            // Maps the app bar's collapse to a 0..1 progress. VerticalOffset is 0 when the bar is
            // fully expanded and grows negative as it collapses. For example, with an app bar 300
            // px tall and a header 100 px tall, an offset of 0 gives (200 + 0) / 200 = 1, so
            // SetPercent(0) runs. An offset of -200 gives 0, so SetPercent(1) runs.
            // Pull-to-refresh is allowed only while the bar is fully expanded.
            appBarLayout.OffsetChanged += (sender, ev) =>
            {
                var headerViewHeight = headerView.MeasuredHeight;
                var appBarLayoutHeight = appBarLayout.MeasuredHeight;
                var cornerOffset = ev.VerticalOffset;
                var cornerFactor = (float)(appBarLayoutHeight - headerViewHeight + cornerOffset) / (appBarLayoutHeight - headerViewHeight);
                SetPercent(1 - cornerFactor);
                swipeRefreshLayout.Enabled = cornerFactor >= 1;
            };

            backView = view.FindViewById(Resource.Id.backView);
            shareView = view.FindViewById(Resource.Id.shareView);

            homeTeamLogoBackgroundImageView = view.FindViewById<ImageView>(Resource.Id.homeTeamLogobackgroundImageView);
            headerViewHomeTeamLogoBackgroundImageView = view.FindViewById<ImageView>(Resource.Id.headerViewHomeTeamLogobackgroundImageView);
            onTheRoadTeamLogoBackgroundImageView = view.FindViewById<ImageView>(Resource.Id.onTheRoadTeamLogobackgroundImageView);
            headerViewOnTheRoadTeamLogoBackgroundImageView = view.FindViewById<ImageView>(Resource.Id.headerViewOnTheRoadTeamLogobackgroundImageView);

            homeTeamLogoImageView = view.FindViewById<GlideImageView>(Resource.Id.homeTeamLogoImageView);
            headerViewHomeTeamLogoImageView = view.FindViewById<GlideImageView>(Resource.Id.headerViewHomeTeamLogoImageView);
            onTheRoadTeamLogoImageView = view.FindViewById<GlideImageView>(Resource.Id.onTheRoadTeamLogoImageView);
            headerViewOnTheRoadTeamLogoImageView = view.FindViewById<GlideImageView>(Resource.Id.headerViewOnTheRoadTeamLogoImageView);

            firstTopRightTextView = view.FindViewById<TextView>(Resource.Id.firstTopRightTextView);
            secondTopRightTextView = view.FindViewById<TextView>(Resource.Id.secondTopRightTextView);
            headerViewFirstTopRightTextView = view.FindViewById<TextView>(Resource.Id.headerViewFirstTopRightTextView);
            headerViewSecondTopRightTextView = view.FindViewById<TextView>(Resource.Id.headerViewSecondTopRightTextView);

            tournamentTextView = view.FindViewById<TextView>(Resource.Id.championshipNameTextView);
            tournamentStageTextView = view.FindViewById<TextView>(Resource.Id.tourNameTextView);

            homeTeamNameTextView = view.FindViewById<TextView>(Resource.Id.homeTeamNameTextView);
            onTheRoadTeamNameTextView = view.FindViewById<TextView>(Resource.Id.onTheRoadTeamNameTextView);

            homeTeamScoreTextView = view.FindViewById<TextView>(Resource.Id.homeTeamScoreTextView);
            onTheRoadTeamScoreTextView = view.FindViewById<TextView>(Resource.Id.onTheRoadTeamScoreTextView);
            headerViewHomeTeamScoreTextView = view.FindViewById<TextView>(Resource.Id.headerViewHomeTeamScoreTextView);
            headerViewOnTheRoadTeamScoreTextView = view.FindViewById<TextView>(Resource.Id.headerViewOnTheRoadTeamScoreTextView);
            iconLogoWinline = view.FindViewById<ImageView>(Resource.Id.iconLogoWinline);

            secondKoef = view.FindViewById<CardView>(Resource.Id.secondKoef);
            firstKoef = view.FindViewById<CardView>(Resource.Id.firstKoef);
            thirdKoef = view.FindViewById<CardView>(Resource.Id.thirdKoef);

            p1ValueTextView = view.FindViewById<TextView>(Resource.Id.firstCoefTextView);
            xValueTextView = view.FindViewById<TextView>(Resource.Id.middleCoefTextView);
            p2ValueTextView = view.FindViewById<TextView>(Resource.Id.thirdCoefTextView);
            winlineTextView = view.FindViewById<TextView>(Resource.Id.winlineTextView);

            freebetConstraintLayout = view.FindViewById<ConstraintLayout>(Resource.Id.freebetConstraintLayout);

            showMatchConstraintLayout = view.FindViewById<ConstraintLayout>(Resource.Id.showMatchConstraintLayout);
            showMatchConstraintLayoutFrame = view.FindViewById<FrameLayout>(Resource.Id.showMatchConstraintLayoutFrame);

            nowIndicatorImageView = view.FindViewById<ImageView>(Resource.Id.nowIndicatorImageView);
            headerViewNowIndicatorImageView = view.FindViewById<ImageView>(Resource.Id.headerViewNowIndicatorImageView);

            adfoxFrameControl = view.FindViewById<MvxFrameControl>(Resource.Id.adfoxFrameControl);
            headerView = view.FindViewById(Resource.Id.headerView);

            eventsRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.eventsRecyclerView);

            homeTeamGoalsRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.homeTeamGoalsRecyclerView);
            onTheRoadTeamGoalsRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.onTheRoadTeamGoalsRecyclerView);

            winlineConstraintLayout = view.FindViewById<ConstraintLayout>(Resource.Id.winline_constraintLayout);

            slidingTabsView = view.FindViewById<SlidingTabsView>(Resource.Id.slidingTabsView);
            headerBottomLineView = view.FindViewById(Resource.Id.headerBottomLineView);

            headerViewConstraintLayout = view.FindViewById<ConstraintLayout>(Resource.Id.headerViewConstraintLayout);
            headerViewScorePanel = view.FindViewById<LinearLayout>(Resource.Id.headerViewScorePanel);

            swipeRefreshLayout = view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.swiperefreshlayout);

            loadingBackgroundView = view.FindViewById<View>(Resource.Id.loadingBackgroundView);

            // The home and away goal lists each get their own adapter but the same single item
            // template, item_match_goals_right.
            homeTeamGoalsRecyclerView.Adapter = new RecycleViewBindableAdapter(BindingContext);
            homeTeamGoalsRecyclerView.ItemTemplateSelector = new TemplateSelector().AddElement<MatchGoalItemViewModel, GoalItemViewHolder>(Resource.Layout.item_match_goals_right);


            onTheRoadTeamGoalsRecyclerView.Adapter = new RecycleViewBindableAdapter(BindingContext);
            onTheRoadTeamGoalsRecyclerView.ItemTemplateSelector = new TemplateSelector().AddElement<MatchGoalItemViewModel, GoalItemViewHolder>(Resource.Layout.item_match_goals_right);

            eventsRecyclerView.Adapter = new RecycleViewBindableAdapter(BindingContext);
            // Events use a selector that picks a view holder for each event item type.
            eventsRecyclerView.ItemTemplateSelector = new Event.EventsTemplateSelector();
            // A cache size of zero keeps no off-screen event views, so every item that scrolls
            // back into view is rebound through the adapter.
            eventsRecyclerView.SetItemViewCacheSize(0);
            // Events scroll horizontally, left to right (reverseLayout is false).
            eventsRecyclerView.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));

            freebetConstraintLayout?.SetRoundedCorners(20.DpToPx());
            view.FindViewById<LinearLayout>(Resource.Id.topContainer)?.SetRoundedCorners(10.DpToPx());
            headerViewScorePanel.SetRoundedCorners(10.DpToPx());
            showMatchConstraintLayout?.SetRoundedCorners(24.DpToPx());

            (secondTopRightTextView.Parent as LinearLayout).SetRoundedCorners(5.DpToPx());
            (headerViewSecondTopRightTextView.Parent as LinearLayout).SetRoundedCorners(5.DpToPx());
            // The middle coefficient card always keeps the default border. Only the outer two
            // cards switch, in IsOurTeamHomeMatch.
            SetDefaultBorderForKoef(secondKoef);

            //не работает скроллинг для фррйм-лейаута почему-то
            headerView.Click += (o, e) =>
            {

            };

            // The text is upper-cased first, and then characters 11 up to (but not including) 21
            // are coloured. That range is the final word together with the space before it, and it
            // leaves out the trailing space. ExclusiveExclusive means text inserted at either edge
            // of the range does not pick up the colour.
            var stringSpan = new SpannableString("смотри матч бесплатно ".ToUpper());
            stringSpan.SetSpan(new ForegroundColorSpan(Resource.Color._0ED1E2.ToColor()), 11, 21, SpanTypes.ExclusiveExclusive);
            view.FindViewById<TextView>(Resource.Id.showMatchTextView).SetText(stringSpan, TextView.BufferType.Spannable);

            // The adapter is kept in a field so that Bind can attach the Tabs collection to it.
            slidingTabsView.SourceAdapter = matchTabsAdapter = new MatchTabsViewAdapter(BindingContext, slidingTabsView);
            slidingTabsView.ContentRecyclerView.HasFixedSize = true;
            // Up to 20 tab pages stay cached, and the tabs get a view pool of their own rather
            // than a shared one.
            slidingTabsView.ContentRecyclerView.SetItemViewCacheSize(20);
            slidingTabsView.ContentRecyclerView.SetRecycledViewPool(new RecyclerView.RecycledViewPool());
            slidingTabsView.HeaderRecyclerView.SetBackgroundColor(Resource.Color._000F87.ToColor());
            // With nested scrolling off, the tab content does not pass its scroll events up to the
            // parent, so scrolling inside a tab does not collapse the app bar.
            slidingTabsView.ContentRecyclerView.NestedScrollingEnabled = false;
            // The adapter asks this delegate whether tabs may scroll, and it always answers true.
            matchTabsAdapter.CanScroll = CanScrollTab;
            // Lets the newly selected tab page refresh itself. See
            // SlidingTabsView_SelectedIndexChanged.
            slidingTabsView.SelectedIndexChanged += SlidingTabsView_SelectedIndexChanged;

            // Both promo blocks run the same freebet command.
            showMatchConstraintLayout.Click += OnfreebetConstraintLayoutClick;
            freebetConstraintLayout.Click += OnfreebetConstraintLayoutClick;
            // The logo and all three coefficient cards run the same command. The sender is
            // ignored, so the command is not told which card was tapped.
            iconLogoWinline.Click += KoefButtonCommand;

            secondKoef.Click += KoefButtonCommand;
            firstKoef.Click += KoefButtonCommand;
            thirdKoef.Click += KoefButtonCommand;
        }

        /// <summary>
        /// Uses the same 8 dp and 3 dp values and white as SetDefaultBorderForKoef; only the colour
        /// resource differs. Switching the highlight therefore only repaints the border and leaves
        /// the card's geometry unchanged.
        /// </summary>
        private void SetHighlightedBorderForKoef(View imageView)
        {
            int borderColor = ContextCompat.GetColor(Context, Resource.Color._0088F7);

            imageView.AddBorder(8.DpToPx(), 3.DpToPx(), Color.White, new Color(borderColor));
            
        }

        private void SetDefaultBorderForKoef(View imageView)
        {
            int borderColor = ContextCompat.GetColor(Context, Resource.Color._08125D);

            imageView.AddBorder(8.DpToPx(), 3.DpToPx(), Color.White, new Color(borderColor));
        }

        /// <summary>
        /// Each link in the chain is null-checked, so a tap made before the view model or its
        /// Winline section exists does nothing.
        /// </summary>
        private void KoefButtonCommand(object sender, EventArgs e)
        {
            ViewModel?.InfoSection?.Winline?.KoefButtonCommand?.Execute();
        }

        private void OnfreebetConstraintLayoutClick(object sender, EventArgs e)
        {
            ViewModel?.InfoSection?.Winline?.FreebetButtonCommand?.Execute();
        }

        private bool CanScrollParent()
        {
            return true;
        }

        private bool CanScrollTab() => true;

        /// <summary>
        /// FindViewHolderForAdapterPosition returns null when that page is not laid out, and some
        /// holders do not implement IVisibleViewHolder; in both cases no update happens.
        /// </summary>
        private void SlidingTabsView_SelectedIndexChanged(object sender, EventArgs e)
        {
            var currentTab = slidingTabsView.ContentRecyclerView.FindViewHolderForAdapterPosition(slidingTabsView.SelectedIndex) as IVisibleViewHolder;
            currentTab?.Update();
        }

        /// <summary>
        /// Bound to InfoSection.HomeTeam.IsOurTeam. Exactly one of the two compact-header logo
        /// backgrounds gets the _86FFFA border and the other gets _08125D. For example, true gives
        /// the home team _86FFFA and the away team _08125D. The large logo backgrounds are handled
        /// instead by a converter in Bind.
        /// </summary>
        public bool HomeTeamIsOurTeam
        {
            set
            {
                var width = 20.DpToPx();

                int color1 = value ? Resource.Color._86FFFA : Resource.Color._08125D;
                int color2 = !value ? Resource.Color._86FFFA : Resource.Color._08125D;

                headerViewHomeTeamLogoBackgroundImageView.AddBorder(width, 1.DpToPx(), color1.ToColor(), Color.Transparent);
                headerViewOnTheRoadTeamLogoBackgroundImageView.AddBorder(width, 1.DpToPx(), color2.ToColor(), Color.Transparent);
            }
        }

        #region Bindings

        /// <summary>
        /// The bindings are applied when the binding set is disposed at the end of the using block.
        /// </summary>
        private void Bind()
        {
            using (var bindingSet = this.CreateBindingSet<MatchFragment, MatchViewModel>())
            {

                // Properties of the fragment itself are bound by name, so their setters run on
                // each change in the view model.
                bindingSet.Bind(this).For(nameof(Loading)).To(vm => vm.Loading);
                bindingSet.Bind(this).For(nameof(IsOurTeamHomeMatch)).To(vm => vm.InfoSection.IsOurTeamHomeMatch);

                bindingSet.Bind(backView).For(v => v.BindClick()).To(vm => vm.CloseCommand);
                bindingSet.Bind(shareView).For(v => v.BindClick()).To(vm => vm.ShareCommand);

                bindingSet.Bind(swipeRefreshLayout).For(v => v.Refreshing).To(vm => vm.Reloading);
                bindingSet.Bind(swipeRefreshLayout).For(v => v.RefreshCommand).To(vm => vm.ReloadCommand);

                // The converter turns the team's IsOurTeam flag into a drawable id for the large
                // logo background.
                bindingSet.Bind(homeTeamLogoBackgroundImageView).For(v => v.BindDrawableId()).To(vm => vm.InfoSection.HomeTeam.IsOurTeam).WithConversion<TeamLogoCircleDarkValueConverter>();
                bindingSet.Bind(onTheRoadTeamLogoBackgroundImageView).For(v => v.BindDrawableId()).To(vm => vm.InfoSection.OnTheRoadTeam.IsOurTeam).WithConversion<TeamLogoCircleDarkValueConverter>();

                bindingSet.Bind(this).For(nameof(HomeTeamIsOurTeam)).To(vm => vm.InfoSection.HomeTeam.IsOurTeam);

                // The Base64 logo string is passed to the image view's ImageUrl property, in both
                // the large and the compact header.
                bindingSet.Bind(homeTeamLogoImageView).For(v => v.ImageUrl).To(vm => vm.InfoSection.HomeTeam.LogoBase64);
                bindingSet.Bind(onTheRoadTeamLogoImageView).For(v => v.ImageUrl).To(vm => vm.InfoSection.OnTheRoadTeam.LogoBase64);

                bindingSet.Bind(headerViewHomeTeamLogoImageView).For(v => v.ImageUrl).To(vm => vm.InfoSection.HomeTeam.LogoBase64);
                bindingSet.Bind(headerViewOnTheRoadTeamLogoImageView).For(v => v.ImageUrl).To(vm => vm.InfoSection.OnTheRoadTeam.LogoBase64);

                // The date and time are bound twice, once to the large header and once to its
                // compact copy, which is shown when the bar collapses.
                bindingSet.Bind(firstTopRightTextView).For(v => v.Text).To(vm => vm.InfoSection.DateState);
                bindingSet.Bind(secondTopRightTextView).For(v => v.Text).To(vm => vm.InfoSection.TimeState);

                bindingSet.Bind(headerViewFirstTopRightTextView).For(v => v.Text).To(vm => vm.InfoSection.DateState);
                bindingSet.Bind(headerViewSecondTopRightTextView).For(v => v.Text).To(vm => vm.InfoSection.TimeState);

                bindingSet.Bind(tournamentTextView).For(v => v.Text).To(vm => vm.InfoSection.TournamentName);
                bindingSet.Bind(tournamentStageTextView).For(v => v.Text).To(vm => vm.InfoSection.Tour);

                bindingSet.Bind(homeTeamNameTextView).For(v => v.Text).To(vm => vm.InfoSection.HomeTeam.Name);
                bindingSet.Bind(onTheRoadTeamNameTextView).For(v => v.Text).To(vm => vm.InfoSection.OnTheRoadTeam.Name);

                bindingSet.Bind(homeTeamScoreTextView).For(v => v.Text).To(vm => vm.InfoSection.Score.HomeTeamScore);
                bindingSet.Bind(headerViewHomeTeamScoreTextView).For(v => v.Text).To(vm => vm.InfoSection.Score.HomeTeamScore);
                bindingSet.Bind(onTheRoadTeamScoreTextView).For(v => v.Text).To(vm => vm.InfoSection.Score.OnTheRoadTeamScore);
                bindingSet.Bind(headerViewOnTheRoadTeamScoreTextView).For(v => v.Text).To(vm => vm.InfoSection.Score.OnTheRoadTeamScore);

                bindingSet.Bind(p1ValueTextView).For(v => v.Text).To(vm => vm.InfoSection.Winline.Koef1);
                bindingSet.Bind(xValueTextView).For(v => v.Text).To(vm => vm.InfoSection.Winline.Koef2);
                bindingSet.Bind(p2ValueTextView).For(v => v.Text).To(vm => vm.InfoSection.Winline.Koef3);
                bindingSet.Bind(winlineTextView).For(v => v.Text).To(vm => vm.InfoSection.Winline.FreebetText);

                // The ad control takes the Adfox section as its own data context.
                bindingSet.Bind(adfoxFrameControl).For(v => v.DataContext).To(vm => vm.InfoSection.Adfox);

                // This binding is what triggers UpdateUI. Visibility that depends on
                // IsAvailableEvents and the Winline flags is recalculated only when Status
                // changes.
                bindingSet.Bind(this).For(nameof(MatchStatus)).To(vm => vm.InfoSection.Status);

                bindingSet.Bind(homeTeamGoalsRecyclerView).For(v => v.ItemsSource).To(vm => vm.InfoSection.Score.HomeTeamGoals);
                bindingSet.Bind(onTheRoadTeamGoalsRecyclerView).For(v => v.ItemsSource).To(vm => vm.InfoSection.Score.OnTheRoadTeamGoals);

                bindingSet.Bind(matchTabsAdapter).For(v => v.ItemsSource).To(vm => vm.Tabs);
                bindingSet.Bind(eventsRecyclerView).For(v => v.ItemsSource).To(vm => vm.InfoSection.Events);
                // TwoWay, so swiping between tabs writes the new index back to SelectedTabIndex,
                // and the view model can also select a tab.
                bindingSet.Bind(slidingTabsView).For(v => v.SelectedIndex).To(vm => vm.SelectedTabIndex).TwoWay();
            }
        }

        #endregion

        /// <summary>
        /// Shows and hides parts of the screen by status, then restyles the date, time and score.
        /// When InfoSection is null, Status is null, so the ended-only and in-progress-only views
        /// are hidden and the compact date and time stay visible.
        /// </summary>
        private void UpdateUI()
        {
            // ?? binds tighter than ?:, so a null InfoSection counts as false and hides the
            // events. When the match has ended, the next assignment chain shows both goal lists,
            // the ad control and the compact score panel; otherwise it hides them.
            eventsRecyclerView.Visibility = ViewModel.InfoSection?.IsAvailableEvents ?? false ? ViewStates.Visible : ViewStates.Gone;
            //old scores

            homeTeamGoalsRecyclerView.Visibility = onTheRoadTeamGoalsRecyclerView.Visibility = adfoxFrameControl.Visibility = headerViewScorePanel.Visibility = ViewModel.InfoSection?.Status == MatchStatus.Ended ? ViewStates.Visible : ViewStates.Gone;

            // The "now" indicators appear only while the match is in progress.
            headerViewNowIndicatorImageView.Visibility = nowIndicatorImageView.Visibility = ViewModel.InfoSection?.Status == MatchStatus.InProgress ? ViewStates.Visible : ViewStates.Gone;
            // Comparing with == true treats a null Winline section or a null flag as hidden.
            winlineConstraintLayout.Visibility = ViewModel.InfoSection?.Winline?.IsAvailabelWinline == true ? ViewStates.Visible : ViewStates.Gone;
            showMatchConstraintLayoutFrame.Visibility = ViewModel.InfoSection?.Winline?.IsAvalableTranslation == true ? ViewStates.Visible : ViewStates.Gone;
            // For an ended match, the compact header hides the first text and the container that
            // holds the second text, leaving room for the score panel.
            headerViewFirstTopRightTextView.Visibility = (headerViewSecondTopRightTextView.Parent as LinearLayout).Visibility = ViewModel.InfoSection?.Status == MatchStatus.Ended ? ViewStates.Gone : ViewStates.Visible;

            DateConversion();
            TimeConversion();
            ScoreConversion();
        }

        /// <summary>
        /// Dims the losing side. colorWhite50 is white at alpha 76 out of 255, about 30% opacity.
        /// For HomeTeam, the away name and both away scores are dimmed. For OnTheRoadTeam, the home
        /// ones are dimmed. A null Score counts as None, which leaves everything white. The compact
        /// header has score views only, with no team names.
        /// </summary>
        private void ScoreConversion()
        {
            Color colorWhite = Color.White;
            Color colorWhite50 = new Color(255, 255, 255, 76);
            switch (ViewModel.InfoSection?.Score?.Win ?? WinType.None)
            {
                case WinType.None:
                    homeTeamNameTextView.SetTextColor(colorWhite);
                    onTheRoadTeamNameTextView.SetTextColor(colorWhite);
                    homeTeamScoreTextView.SetTextColor(colorWhite);
                    onTheRoadTeamScoreTextView.SetTextColor(colorWhite);

                    headerViewHomeTeamScoreTextView.SetTextColor(colorWhite);
                    headerViewOnTheRoadTeamScoreTextView.SetTextColor(colorWhite);
                    break;
                case WinType.HomeTeam:
                    homeTeamNameTextView.SetTextColor(colorWhite);
                    onTheRoadTeamNameTextView.SetTextColor(colorWhite50);
                    homeTeamScoreTextView.SetTextColor(colorWhite);
                    onTheRoadTeamScoreTextView.SetTextColor(colorWhite50);

                    headerViewHomeTeamScoreTextView.SetTextColor(colorWhite);
                    headerViewOnTheRoadTeamScoreTextView.SetTextColor(colorWhite50);
                    break;
                case WinType.OnTheRoadTeam:
                    homeTeamNameTextView.SetTextColor(colorWhite50);
                    onTheRoadTeamNameTextView.SetTextColor(colorWhite);
                    homeTeamScoreTextView.SetTextColor(colorWhite50);
                    onTheRoadTeamScoreTextView.SetTextColor(colorWhite);

                    headerViewHomeTeamScoreTextView.SetTextColor(colorWhite50);
                    headerViewOnTheRoadTeamScoreTextView.SetTextColor(colorWhite);
                    break;
            }
        }

        /// <summary>
        /// Defaults are colour _08125D at 16 dip. InProgress changes only the colour to _6DACE0,
        /// and Ended changes only the size to 14. Any other status keeps the defaults. The large
        /// and compact header views are styled the same way.
        /// </summary>
        private void DateConversion()
        {
            int color = Resource.Color._08125D;
            float fontSize = 16;
            switch (ViewModel?.InfoSection?.Status ?? MatchStatus.None)
            {
                case MatchStatus.InProgress:
                    color = Resource.Color._6DACE0;
                    break;
                case MatchStatus.Ended:
                    fontSize = 14;
                    break;
            }

            firstTopRightTextView.SetTextColor(Resources.GetColor(color));
            firstTopRightTextView.SetTextSize(Android.Util.ComplexUnitType.Dip, fontSize);
            firstTopRightTextView.LetterSpacing = 0.1f;

            headerViewFirstTopRightTextView.SetTextColor(Resources.GetColor(color));
            headerViewFirstTopRightTextView.SetTextSize(Android.Util.ComplexUnitType.Dip, fontSize);
            headerViewFirstTopRightTextView.LetterSpacing = 0.1f;
        }

        /// <summary>
        /// Color is a struct, so setting A changes only these local copies. Defaults are white text
        /// on a fully opaque white background with no end margin, which other statuses keep. None
        /// and InProgress give an 8 dp end margin and a background at alpha 25. Ended gives text at
        /// alpha 102 and a fully transparent background.
        /// </summary>
        private void TimeConversion()
        {
            var color = Color.White;
            var colorTextBackground = Color.White;
            var fontSize = 14f;
            var marginEnd = 0;

            switch (ViewModel?.InfoSection?.Status ?? MatchStatus.None)
            {
                case MatchStatus.None:
                case MatchStatus.InProgress:
                    marginEnd = 8.DpToPx();
                    colorTextBackground.A = 25;
                    break;
                case MatchStatus.Ended:
                    color.A = 102;
                    colorTextBackground.A = 0;
                    break;
            }

            // The cast assumes that the view's parent is a LinearLayout. The params are assigned
            // back so that the new margin takes effect; only the large header's view gets the
            // margin.
            var layoutParams = (LinearLayout.LayoutParams)secondTopRightTextView.LayoutParameters;
            layoutParams.MarginEnd = marginEnd;
            secondTopRightTextView.LayoutParameters = layoutParams;

            (secondTopRightTextView.Parent as LinearLayout).SetBackgroundColor(colorTextBackground);
            (headerViewSecondTopRightTextView.Parent as LinearLayout).SetBackgroundColor(colorTextBackground);

            secondTopRightTextView.SetTextColor(color);
            secondTopRightTextView.SetTextSize(Android.Util.ComplexUnitType.Dip, fontSize);
            headerViewSecondTopRightTextView.SetTextColor(color);
            headerViewSecondTopRightTextView.SetTextSize(Android.Util.ComplexUnitType.Dip, fontSize);
        }       

        /// <summary>
        /// Sets an explicit pixel height, truncating any fraction, and assigns the params back so
        /// the view is laid out again.
        /// </summary>
        private void SetHeightTabs(float height)
        {
            var layoutParams = slidingTabsView.LayoutParameters;
            layoutParams.Height = (int)height;
            slidingTabsView.LayoutParameters = layoutParams;
        }

        /// <summary>
        /// Only the last 30% of the collapse is used. The input maps as 0.7 → 0, 0.85 → 0.5 and 1 →
        /// 1, and anything below 0.7 is clamped to 0.
        /// </summary>
        private void SetPercent(float percent)
        {
            percent = (percent - 0.7f) / 0.3f;
            percent = Math.Min(Math.Max(0, percent), 1);
            headerView.Alpha = percent;
            // The exact comparison works because the clamp returns exactly 1 at full collapse.
            headerBottomLineView.Visibility = percent == 1 ? ViewStates.Visible : ViewStates.Gone;
            // The top corners of the tabs shrink from 20 dp to 0 as the header appears.
            slidingTabsView.SetTopRoundedCorners((20f - 20 * percent).DpToPx());
            var layoutParams = (FrameLayout.LayoutParams)headerViewConstraintLayout.LayoutParameters;
            // Pushes the compact header's content down by the part of the header height not yet
            // revealed, and uses an equal negative bottom margin so its height stays the same. For
            // example, with a header 168 px tall and a percent of 0.5, the margins are 84 px at
            // the top and -84 px at the bottom. The content slides into place as the percent
            // reaches 1.
            var size = (int)(headerView.Height * (1 - percent));
            layoutParams.SetMargins(0, size, 0, -size);
            headerViewConstraintLayout.LayoutParameters = layoutParams;
        }
    }
}
