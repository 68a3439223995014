/*
 * Draws one statistic row as two opposing bars, each as wide as its team's percentage of a width
 * measured once from screen positions. The leading side gets a visible rounded background and a
 * yellow-to-orange gradient bar, while the other side gets a translucent white bar; on a tie both
 * bars are translucent and both backgrounds stay hidden. UpdateVisualization does all of this and
 * runs both when the HomeTeamPercent binding fires and after the posted measurement, since either
 * can happen first.
 */
using System;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Extensions;
using Color = Android.Graphics.Color;
using View = Android.Views.View;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
    public class StatisticItemViewHolder : CardViewHolder<StatisticItemViewModel>
    {
        /// <summary>
        /// These are the gradient endpoints for the leading bar. The right side uses them in
        /// reverse order to mirror the left side.
        /// </summary>
        private readonly Color WinlineStartGradientColor = Color.ParseColor("#FFC000");

        private readonly Color WinlineEndGradientColor = Color.ParseColor("#FF3C00");

        private TextView titleTextView;

        private View leftBackgroundView;

        private TextView leftValueTextView;

        private View leftValueView;

        private View rightBackgroundView;

        private TextView rightValueTextView;

        private View rightValueView;

        /// <summary>
        /// This is the pixel width of a bar at 100 percent. It stays 0 until the posted measurement
        /// in DoInit runs, so any bars drawn before then have zero width.
        /// </summary>
        private float fullWidth;

        /// <summary>
        /// The incoming value is ignored; the setter only triggers a redraw, which reads both
        /// percentages from ViewModel.
        /// </summary>
        public float HomeTeamPercentValue
        {
            set
            {
                UpdateVisualization();
            }
        }

        public StatisticItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            titleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            leftBackgroundView = view.FindViewById<View>(Resource.Id.LeftBackgroundView);
            leftValueTextView = view.FindViewById<TextView>(Resource.Id.LeftValueTextView);
            leftValueView = view.FindViewById<View>(Resource.Id.LeftValueView);
            rightBackgroundView = view.FindViewById<View>(Resource.Id.RightBackgroundView);
            rightValueTextView = view.FindViewById<TextView>(Resource.Id.RightValueTextView);
            rightValueView = view.FindViewById<View>(Resource.Id.RightValueView);

            leftBackgroundView.SetRoundedCorners(SystemExtentionMethods.DpToPx(23));
            rightBackgroundView.SetRoundedCorners(SystemExtentionMethods.DpToPx(23));
            view.FindViewById<View>(Resource.Id.RootView).SetRoundedCorners(SystemExtentionMethods.DpToPx(12));
            // Screen positions are valid only after layout, so the measurement is posted to run
            // later. Example at 1 px per dp: a right background at x=300 gives 290, and a left
            // background at x=20 that is 46 wide ends at 66, so the width is 290 - 66 - 10 - 5 =
            // 209 px.
            leftBackgroundView.Post(new Action(() =>
            {
                var array = new int[2];
                rightBackgroundView.GetLocationOnScreen(array);
                var num = array[0] - SystemExtentionMethods.DpToPx(10);
                leftBackgroundView.GetLocationOnScreen(array);
                fullWidth = ((num - (array[0] + leftBackgroundView.Width)) - SystemExtentionMethods.DpToPx(10)) - SystemExtentionMethods.DpToPx(5);
                UpdateVisualization();
            }));
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();

            set.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
            set.Bind(leftValueTextView).For(v => v.Text).To(vm => vm.HomeTeamValue);
            set.Bind(rightValueTextView).For(v => v.Text).To(vm => vm.OnTheRoadTeamValue);
            set.Bind(this).For(nameof(HomeTeamPercentValue)).To(vm => vm.HomeTeamPercent);
        }

        private void UpdateVisualization()
        {
            // Both backgrounds are reset first so that a side which led under an earlier binding
            // does not stay highlighted.
            leftBackgroundView.Visibility = rightBackgroundView.Visibility = ViewStates.Invisible;

            if (ViewModel == null)
                return;

            if (ViewModel.HomeTeamPercent > ViewModel.OnTheRoadTeamPercent)
                leftBackgroundView.Visibility = ViewStates.Visible;
            if (ViewModel.HomeTeamPercent < ViewModel.OnTheRoadTeamPercent)
                rightBackgroundView.Visibility = ViewStates.Visible;

            // Each bar's visibility depends on whether that side's percentage is zero.
            leftValueView.Visibility = (ViewModel.HomeTeamPercent == 0).ToInvertedVisibility(false);
            rightValueView.Visibility = (ViewModel.OnTheRoadTeamPercent == 0).ToInvertedVisibility(false);

            // Each width scales fullWidth by its percentage: 209 px at 60 percent gives 125.4,
            // which SetWidth truncates to 125.
            SetWidth(leftValueView, fullWidth * (ViewModel.HomeTeamPercent / 100));
            SetWidth(rightValueView, fullWidth * (ViewModel.OnTheRoadTeamPercent / 100));

            // Only the leading bar gets the gradient, and the early returns stop the tie styling
            // below from overwriting it.
            if (ViewModel.HomeTeamPercent > ViewModel.OnTheRoadTeamPercent)
            {
                leftValueView.AddBorder(SystemExtentionMethods.DpToPx(2), 0, Color.Transparent, GradientDrawable.Orientation.LeftRight, WinlineStartGradientColor, WinlineEndGradientColor);
                rightValueView.AddBorder(SystemExtentionMethods.DpToPx(2), 0, Color.Transparent, ColorExtensions.WithAlpha(Color.White, 0.2f));

                return;
            }

            if (ViewModel.HomeTeamPercent < ViewModel.OnTheRoadTeamPercent)
            {
                rightValueView.AddBorder(SystemExtentionMethods.DpToPx(2), 0, Color.Transparent, GradientDrawable.Orientation.LeftRight, WinlineEndGradientColor, WinlineStartGradientColor);
                leftValueView.AddBorder(SystemExtentionMethods.DpToPx(2), 0, Color.Transparent, ColorExtensions.WithAlpha(Color.White, 0.2f));

                return;
            }

            rightValueView.AddBorder(SystemExtentionMethods.DpToPx(2), 0, Color.Transparent, ColorExtensions.WithAlpha(Color.White, 0.2f));
            leftValueView.AddBorder(SystemExtentionMethods.DpToPx(2), 0, Color.Transparent, ColorExtensions.WithAlpha(Color.White, 0.2f));
        }

        /// <summary>
        /// Assigning LayoutParameters back makes the view request a new layout so the new width
        /// takes effect. The int cast drops any fraction.
        /// </summary>
        private void SetWidth(View view, float width)
        {
            var layoutParameters = view.LayoutParameters;
            layoutParameters.Width = (int)width;
            view.LayoutParameters = layoutParameters;
        }
    }
}
