/*
 * Binds a finished-game closest-match card to its view model. DoInit first lets the base class set
 * up its views, then finds this card's own child views and sets up a horizontal events list.
 * BindData then wires those views, and some of this holder's own properties, to the view model.
 * The date text colour depends on both the tour style and a bound flag, so it is worked out again
 * whenever either of them changes.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using Meldabex.API.Models;
using Meldabex.Core.Helpers;
using Meldabex.Core.ViewModels.Main.Items.ClosestMatch;
using Meldabex.Droid.Phone.Listeners;
using Meldabex.Droid.Phone.Views.Matches.Event;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders
{
    public class ClosestMatchAfterGameItemViewHolder : BaseClosestMatchItemViewHolder
    {
        /// <summary>
        /// Date colour when the bound flag is true; the next constant is used when it is false.
        /// Neither is used for tour styles that have a custom layout.
        /// </summary>
        private const string PrimaryBlueColorString = "#009EE1";
        private const string DarkBlueColorString = "#2E2F3D";

        private int mTouchSlop;
        private float mPrevX;

        public ClosestMatchAfterGameItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        public LinearLayout ButtonsLayout { get; set; }
        public View StatsButton { get; set; }
        public TextView StatsButtonTitle { get; set; }
        public View MatchReviewButton { get; set; }
        public TextView MatchReviewTitle { get; set; }
        public MvxRecyclerView EventsRecyclerView { get; set; }
        public View BestPlayerLargeLayout { get; set; }
        public View BestPlayerMediumLayout { get; set; }
        public View BestPlayerSmallLayout { get; set; }

        /// <summary>
        /// Setter-only property. True clears the buttons row's gravity and makes the row fill the
        /// parent's width with wrap-content height. False leaves the layout as it is.
        /// </summary>
        public bool IsMeldabexLogoOrBestPlayerVisible
        {
            set
            {
                if (value)
                {
                    ButtonsLayout.SetGravity(GravityFlags.NoGravity);
                    ButtonsLayout.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,
                        LinearLayout.LayoutParams.WrapContent);
                }
            }
        }

        /// <summary>
        /// Keeps the last bound value so OnTourStyleChanged can work out the colour again without
        /// the view model.
        /// </summary>
        private bool _closestMatchDateTextColor;

        public bool ClosestMatchDateTextColor
        {
            get => _closestMatchDateTextColor;
            set
            {
                _closestMatchDateTextColor = value;
                var color = GetColorBy(TourStyle, value);

                ClosestMatchDate.SetTextColor(color);
            }
        }

        /// <summary>
        /// Runs when the base class reports a new tour style. It reuses the stored flag, so the
        /// date keeps the colour that matches both inputs.
        /// </summary>
        protected override void OnTourStyleChanged()
        {
            var color = GetColorBy(TourStyle, ClosestMatchDateTextColor);
            ClosestMatchDate.SetTextColor(color);
        }

        /// <summary>
        /// Custom-layout styles always give white. Otherwise the flag picks the colour: for
        /// example, a flag of true with a style that has no custom layout gives #009EE1.
        /// </summary>
        private Color GetColorBy(TourStyle tourStyle, bool showClosetMatchDate)
        {
            if (TourStyleHelper.IsHaveCustomLayout(tourStyle))
            {
                return Color.White;
            }
            return Color.ParseColor(showClosetMatchDate ? PrimaryBlueColorString : DarkBlueColorString);
        }

        /// <summary>
        /// The size the card is shown at, as the view model gives it.
        /// </summary>
        public ClosestMatchSize ClosestMatchSize { get; set; }

        [Obsolete]
        public bool StatsButtonTitleTextSize
        {
            // True gives 12 sp and false gives 14 sp.
            set => StatsButtonTitle.SetTextSize(ComplexUnitType.Sp, value ? 12 : 14);
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            BestPlayerLargeLayout = view.FindViewById<View>(Resource.Id.item_holder_closest_match_after_player_large);
            BestPlayerMediumLayout = view.FindViewById<View>(Resource.Id.item_holder_closest_match_after_player_medium);
            BestPlayerSmallLayout = view.FindViewById<View>(Resource.Id.item_holder_closest_match_after_player_small);

            EventsRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.item_holder_closest_match_events);
            // The adapter shares this holder's binding context, cast to the Android binding
            // context.
            EventsRecyclerView.Adapter = new RecycleViewBindableAdapter((IMvxAndroidBindingContext)BindingContext);
            EventsRecyclerView.ItemTemplateSelector = new EventsTemplateSelector(true);
            // Lays the events out horizontally in normal order, using the application context.
            EventsRecyclerView.SetLayoutManager(new LinearLayoutManager(Android.App.Application.Context, LinearLayoutManager.Horizontal, false));
            // Adds this touch listener to the events list, which sits inside the outer list.
            EventsRecyclerView.AddOnItemTouchListener(new InnerRecyclerScrollFixItemTouchListener());

            ButtonsLayout = view.FindViewById<LinearLayout>(Resource.Id.item_holder_closest_match_buttons_layout);
            StatsButton = view.FindViewById<View>(Resource.Id.item_vh_closest_match_btn_stats);
            StatsButtonTitle = view.FindViewById<TextView>(Resource.Id.item_vh_closest_match_btn_stats_title);
            MatchReviewButton = view.FindViewById<View>(Resource.Id.item_vh_closest_match_btn_review);
            MatchReviewTitle = view.FindViewById<TextView>(Resource.Id.item_vh_closest_match_btn_review_title);

            // The time colour is set once here and is not bound.
            ClosestMatchTime.SetTextColor(Color.ParseColor("#97979e"));
        }

        protected override void BindData()
        {
            base.BindData();

            // Disposing the set at the end of this scope applies all bindings declared below.
            using var set = this.CreateBindingSet<ClosestMatchAfterGameItemViewHolder, ClosestMatchAfterGameItemVm>();

            // IsToday reaches the date colour through the ClosestMatchDateTextColor setter.
            set.Bind(this).For(v => v.ClosestMatchDateTextColor).To(vm => vm.IsToday);
            // This line and the next bind two view model flags to the same setter. Because the
            // setter acts only on true, either flag being true changes the buttons row layout.
            set.Bind(this).For(nameof(IsMeldabexLogoOrBestPlayerVisible)).To(vm => vm.IsMeldabexLogoVisible);
            set.Bind(this).For(nameof(IsMeldabexLogoOrBestPlayerVisible)).To(vm => vm.IsBestPlayerVisible);

            set.Bind(StatsButton).For(v => v.BindClick()).To(vm => vm.ShowStatisticCommand);
            set.Bind(StatsButtonTitle).For(v => v.BindText()).To(vm => vm.StatisticTitle);
            set.Bind(MatchReviewButton).For(v => v.BindClick()).To(vm => vm.WatchReviewCommand);
            // The review button is shown only while an overview is available.
            set.Bind(MatchReviewButton).For(v => v.BindVisible()).To(vm => vm.IsOverviewAvailable);
            set.Bind(MatchReviewTitle).For(v => v.BindText()).To(vm => vm.ReviewTitle);

            set.Bind(MeldabexLogo).For(v => v.BindVisible()).To(vm => vm.IsMeldabexLogoVisible);

            // The events list is shown only while the view model marks the slider as visible.
            set.Bind(EventsRecyclerView).For(v => v.BindVisible()).To(vm => vm.IsSliderVisible);
            set.Bind(EventsRecyclerView).For(v => v.ItemsSource).To(vm => vm.Events);

            set.Bind(this).For(v => v.ClosestMatchSize).To(vm => vm.ClosestMatchSize);
            set.Bind(EventsRecyclerView).For(v => v.ItemsSource).To(vm => vm.Events);

            // Each best-player layout gets its own visibility flag, so the view model decides
            // which size is shown.
            set.Bind(BestPlayerLargeLayout).For(v => v.BindVisible()).To(vm => vm.IsBestPlayerLarge);
            set.Bind(BestPlayerMediumLayout).For(v => v.BindVisible()).To(vm => vm.IsBestPlayerMedium);
            set.Bind(BestPlayerSmallLayout).For(v => v.BindVisible()).To(vm => vm.IsBestPlayerSmall);
        }
    }
}
