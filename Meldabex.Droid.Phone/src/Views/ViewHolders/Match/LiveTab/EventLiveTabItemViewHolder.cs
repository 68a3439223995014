/*
 * Renders one event row in a match's live feed from an EventItemViewModel. DoInit looks up the
 * child views once, and BindData wires simple text and image bindings. It also binds the view
 * model's EventType to this holder's write-only EventType property, so each new type value runs
 * SetEventType. SetEventType first puts every view it touches back into a neutral state, then lets
 * one switch case choose icon, tint, badge, cards and icon width for that type. Because rows are
 * recycled, that reset must come before the switch, or one event's look would leak into the next.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Extensions;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
    /// <summary>
    /// Card holder for a single feed event; its view references are filled by DoInit and used by
    /// SetEventType on every type change.
    /// </summary>
    public class EventLiveTabItemViewHolder : CardViewHolder<EventItemViewModel>
    {
        private View backgroundView;
        private ImageView leftImageView;
        private TextView timeTextView;
        private GlideImageView eventImageView;
        private View topRightView;
        private TextView topRightTextView;
        private ImageView topRightImageView;
        private View firstCardView;
        private View secondCardView;
        private ImageView shareImageView;
        private TextView titleTextView;
        private TextView descriptioTextView;
        /// <summary>
        /// Its URL is bound from the view model, but it is shown only for PassingThroughFan and
        /// Text events.
        /// </summary>
        private GlideImageView photoImageView;
        /// <summary>
        /// Only ever hidden here, during the reset at the start of SetEventType.
        /// </summary>
        private LinearLayout scoreLinearLayout;
        private TextView addittionallyTimeTextView;
        private TextView homeTeamScoreTextView;
        private TextView onTheRoadTeamScoreTextView;

        public EventLiveTabItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context) { }

        /// <summary>
        /// Write-only target for the "EventType" binding in BindData; each assigned value rebuilds
        /// the event visuals.
        /// </summary>
        public EventType EventType
        {
            set
            {
                SetEventType(value);
            }
        }

        /// <summary>
        /// Resolves all child views from the inflated layout before any binding runs, since
        /// SetEventType dereferences them without null checks.
        /// </summary>
        protected override void DoInit(View view)
        {
            base.DoInit(view);

            backgroundView = view.FindViewById<View>(Resource.Id.eventContainer);
            leftImageView = view.FindViewById<ImageView>(Resource.Id.leftImageView);
            timeTextView = view.FindViewById<TextView>(Resource.Id.timeTextView);
            eventImageView = view.FindViewById<GlideImageView>(Resource.Id.eventImageView);
            topRightView = view.FindViewById<View>(Resource.Id.topRightView);
            topRightTextView = view.FindViewById<TextView>(Resource.Id.topRightTextView);
            topRightImageView = view.FindViewById<ImageView>(Resource.Id.topRightImageView);
            firstCardView = view.FindViewById<View>(Resource.Id.firstCardView);
            secondCardView = view.FindViewById<View>(Resource.Id.secondCardView);
            shareImageView = view.FindViewById<ImageView>(Resource.Id.shareImageView);
            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
            descriptioTextView = view.FindViewById<TextView>(Resource.Id.descriptionTextView);
            photoImageView = view.FindViewById<GlideImageView>(Resource.Id.photoImageView);
            scoreLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.scoreLinearLayout);
            addittionallyTimeTextView = view.FindViewById<TextView>(Resource.Id.addittionallyTimeTextView);
            homeTeamScoreTextView = view.FindViewById<TextView>(Resource.Id.homeTeamScoreTextView);
            onTheRoadTeamScoreTextView = view.FindViewById<TextView>(Resource.Id.onTheRoadTeamScoreTextView);

            // Default border style for the second card, built with 4 dp and 1 dp sizes in white
            // and new_yellow; the FirstYellowRedCardedPlayer case replaces it with a red style.
            secondCardView.AddBorder(
                SystemExtentionMethods.DpToPx(4),
                SystemExtentionMethods.DpToPx(1),
                Resource.Color.white.ToColor(),
                Resource.Color.new_yellow.ToColor());
            backgroundView.SetRoundedCorners(SystemExtentionMethods.DpToPx(12));
        }

        /// <summary>
        /// The binding set is applied when the using block disposes it, so every binding declared
        /// inside takes effect together.
        /// </summary>
        protected override void BindData()
        {
            using (var set = CreateBindingSet<EventLiveTabItemViewHolder, EventItemViewModel>())
            {
                set.Bind(timeTextView).For(v => v.Text).To(vm => vm.Minute);
                set.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
                set.Bind(descriptioTextView).For(v => v.Text).To(vm => vm.Text);
                set.Bind(photoImageView).For(v => v.ImageUrl).To(vm => vm.ImageUrl);
                // Binds to this holder itself by property name, which routes every EventType
                // change into SetEventType.
                set.Bind(this).For("EventType").To(vm => vm.EventType);
                set.Bind(addittionallyTimeTextView).For(v => v.Text).To(vm => vm.AdditionalMinutes);
            }
        }

        /// <summary>
        /// Order matters: reset, stop if no view model, pick per-type visuals, then apply title,
        /// description and icon width.
        /// </summary>
        private void SetEventType(EventType eventType)
        {
            // Hides every optional decoration so a recycled row starts blank; the cases below
            // switch back on only what their type needs.
            secondCardView.Visibility =
            scoreLinearLayout.Visibility =
            firstCardView.Visibility =
            topRightView.Visibility =
            topRightTextView.Visibility =
            topRightImageView.Visibility =
            shareImageView.Visibility =
            photoImageView.Visibility = ViewStates.Gone;
            (eventImageView.Parent as View).Visibility = eventImageView.Visibility = ViewStates.Visible;
            // Through ToInvertedVisibility, an empty Minute hides both the left icon and the time
            // text.
            leftImageView.Visibility = timeTextView.Visibility = string.IsNullOrEmpty(ViewModel?.Minute).ToInvertedVisibility(false);
            backgroundView.SetBackgroundColor(Resource.Color.white.ToColor());
            eventImageView.SetImageResource(0);
            topRightImageView.SetImageResource(0);
            topRightTextView.Text = null;
            eventImageView.Background = null;
            // Pink is the default icon tint; cases that want another tint overwrite it, and Banner
            // clears it.
            ImageViewCompat.SetImageTintList(eventImageView, ColorStateList.ValueOf(Resource.Color.new_pink.ToColor()));

            // With no view model the row stays in the reset state, because the cases read
            // IsOurTeam, Text, Title and IconBase64 from it.
            if (ViewModel == null)
                return;

            var titleSize = 18;
            // Icon width in dp, applied after the switch; for example a Goal sets it to 25, so the
            // width becomes DpToPx(25).
            var size = 22;

            switch (eventType)
            {
                // Animated drawable tinted white, with a wider 27 dp icon.
                case EventType.First:
                    eventImageView.SetImageResource(Resource.Drawable.animation);
                    ImageViewCompat.SetImageTintList(eventImageView, ColorStateList.ValueOf(Color.White));
                    size = 27;
                    break;

                // Scored goals: our team gets a pink ball on a pink row; the other team gets a
                // black ball on White.WithAlpha(0.2f).
                case EventType.Goal:
                case EventType.PenaltyScored:
                    size = 25;
                    eventImageView.SetImageResource(Resource.Drawable.ball_icon);
                    eventImageView.AddBorder(SystemExtentionMethods.DpToPx(13), 0, Color.Transparent, Color.White);
                    ImageViewCompat.SetImageTintList(eventImageView,
                        ColorStateList.ValueOf(ViewModel.IsOurTeam ? Resource.Color.new_pink.ToColor() : Color.Black));
                    backgroundView.SetBackgroundColor(ViewModel.IsOurTeam ? Resource.Color.new_pink.ToColor() : Color.White.WithAlpha(0.2f));
                    break;

                // Own goal adds a top-right text badge whose text and border colour follow
                // IsOurTeam (pink or white).
                case EventType.OwnGoal:
                    eventImageView.SetImageResource(Resource.Drawable.ball_icon);
                    eventImageView.AddBorder(SystemExtentionMethods.DpToPx(11), 0, Color.Transparent, Color.White);
                    ImageViewCompat.SetImageTintList(eventImageView,
                        ColorStateList.ValueOf(
                            ViewModel.IsOurTeam ? Resource.Color.new_pink.ToColor() : Color.Black));
                    var color = ViewModel.IsOurTeam
                        ? Resource.Color.new_pink.ToColor()
                        : Resource.Color.white.ToColor();
                    topRightTextView.SetTextColor(color);
                    topRightTextView.SetText("A", default);
                    topRightView.AddBorder(SystemExtentionMethods.DpToPx(7), SystemExtentionMethods.DpToPx(1), color,
                        Color.White);
                    topRightTextView.Visibility = topRightView.Visibility = ViewStates.Visible;
                    break;

                // Same ball styling as an own goal, but the badge shows assist_icon instead of
                // text.
                case EventType.Assist:
                    eventImageView.SetImageResource(Resource.Drawable.ball_icon);
                    eventImageView.AddBorder(SystemExtentionMethods.DpToPx(11), 0, Color.Transparent, Color.White);
                    ImageViewCompat.SetImageTintList(eventImageView,
                        ColorStateList.ValueOf(
                            ViewModel.IsOurTeam ? Resource.Color.new_pink.ToColor() : Color.Black));
                    var assistColor = ViewModel.IsOurTeam
                        ? Resource.Color.new_pink.ToColor()
                        : Resource.Color.white.ToColor();
                    topRightImageView.SetImageResource(Resource.Drawable.assist_icon);
                    ImageViewCompat.SetImageTintList(topRightImageView,
                        ColorStateList.ValueOf(
                            ViewModel.IsOurTeam ? Resource.Color.new_pink.ToColor() : Color.Black));
                    topRightView.AddBorder(SystemExtentionMethods.DpToPx(7), SystemExtentionMethods.DpToPx(1),
                        assistColor,
                        Color.White);
                    topRightImageView.Visibility = topRightView.Visibility = ViewStates.Visible;
                    break;

                // Ball tint follows IsOurTeam, while the badge text and border are always pink.
                case EventType.PenaltyMissed:
                    eventImageView.SetImageResource(Resource.Drawable.ball_icon);
                    var missColor = ViewModel.IsOurTeam
                        ? Resource.Color.new_pink.ToColor()
                        : Resource.Color.white.ToColor();
                    ImageViewCompat.SetImageTintList(eventImageView, ColorStateList.ValueOf(missColor));
                    topRightTextView.Text = "П";
                    topRightTextView.SetTextColor(Resource.Color.new_pink.ToColor());
                    topRightView.AddBorder(SystemExtentionMethods.DpToPx(7), SystemExtentionMethods.DpToPx(1),
                        Resource.Color.new_pink.ToColor(), Color.White);
                    topRightTextView.Visibility = topRightView.Visibility = ViewStates.Visible;
                    break;

                // A yellow card replaces the ball: the icon is hidden but its parent container
                // stays visible.
                case EventType.YellowCardedPlayer:
                    firstCardView.AddBorder(SystemExtentionMethods.DpToPx(4), 0, Color.Transparent, Resource.Color.new_yellow.ToColor());
                    firstCardView.Visibility = ViewStates.Visible;
                    eventImageView.Visibility = ViewStates.Gone;
                    break;

                // Assigning LayoutParameters back is what makes the changed top margin take effect
                // on the next layout pass.
                case EventType.FirstYellowRedCardedPlayer:
                    var layoutParams = firstCardView.LayoutParameters;
                    if (layoutParams is ViewGroup.MarginLayoutParams marginLayoutParams)
                        marginLayoutParams.TopMargin = 4;
                    firstCardView.LayoutParameters = layoutParams;
                    firstCardView.AddBorder(SystemExtentionMethods.DpToPx(4), 0, Color.Transparent, Resource.Color.new_yellow.ToColor());
                    // Overwrites the border style DoInit gave the second card, switching it to
                    // red.
                    secondCardView.AddBorder(SystemExtentionMethods.DpToPx(4), 0, Color.Transparent, Resource.Color.new_red.ToColor());
                    firstCardView.Visibility = secondCardView.Visibility = ViewStates.Visible;
                    break;

                case EventType.RedCardedPlayer:
                    firstCardView.AddBorder(SystemExtentionMethods.DpToPx(4), 0, Color.Transparent, Resource.Color.new_red.ToColor());
                    firstCardView.Visibility = ViewStates.Visible;
                    break;

                // These three types share one icon and a 26 dp width.
                case EventType.SubstitutionIn:
                case EventType.Substitution:
                case EventType.TwoAssists:
                    eventImageView.SetImageResource(Resource.Drawable.ic_win_line_wazzup);
                    ImageViewCompat.SetImageTintList(eventImageView, ColorStateList.ValueOf(Color.White));
                    size = 26;
                    break;

                case EventType.SubstitutionOut:
                    eventImageView.SetImageResource(Resource.Drawable.ic_substitute_out);
                    ImageViewCompat.SetImageTintList(eventImageView, ColorStateList.ValueOf(Color.White));
                    size = 26;
                    break;

                // Cancelled goals show no icon at all, so the icon's parent container is hidden
                // too.
                case EventType.OpposingTeamCancelledGoal:
                case EventType.OurTeamCancelledGoal:
                    (eventImageView.Parent as View).Visibility = eventImageView.Visibility = ViewStates.Gone;
                    break;

                // Shows the photo and share icon; the fan icon keeps the default pink tint at 18
                // dp.
                case EventType.PassingThroughFan:
                    shareImageView.Visibility = photoImageView.Visibility = ViewStates.Visible;
                    eventImageView.SetImageResource(Resource.Drawable.ic_fan);
                    size = 18;
                    break;

                case EventType.Text:
                    photoImageView.Visibility = ViewStates.Visible;
                    // Loads IconBase64 through ImageUrl and keeps the default pink tint.
                    eventImageView.ImageUrl = ViewModel.IconBase64;
                    break;

                case EventType.Banner:
                    // Clears the tint so the banner image keeps its own colours; with no
                    // IconBase64 the icon area is hidden.
                    if (!string.IsNullOrEmpty(ViewModel.IconBase64))
                    {
                        eventImageView.ImageUrl = ViewModel.IconBase64;
                        ImageViewCompat.SetImageTintList(eventImageView, null);
                    }
                    else
                    {
                        (eventImageView.Parent as View).Visibility = eventImageView.Visibility = ViewStates.Gone;
                    }
                    break;

                case EventType.PenaltyMoment:
                    eventImageView.SetImageResource(Resource.Drawable.oppshootingood);
                    break;

                // End and any unlisted type force the left icon on, even when Minute is empty, and
                // clear the row background.
                case EventType.End:
                default:
                    leftImageView.Visibility = ViewStates.Visible;
                    backgroundView.SetBackgroundColor(Color.Transparent);
                    break;
            }

            titleTextView.SetTextSize(ComplexUnitType.Dip, titleSize);
            // Description and title are hidden when their text is null or empty, so rows without
            // them collapse.
            descriptioTextView.Visibility = string.IsNullOrEmpty(ViewModel.Text).ToInvertedVisibility(false);
            titleTextView.Visibility = string.IsNullOrEmpty(ViewModel.Title).ToInvertedVisibility(false);

            // Width is set in pixels from the dp value chosen above; assigning LayoutParameters
            // back triggers the relayout.
            var eventLayoutParams = eventImageView.LayoutParameters;
            eventLayoutParams.Width = SystemExtentionMethods.DpToPx(size);
            eventImageView.LayoutParameters = eventLayoutParams;
        }

        /// <summary>
        /// Hides the left icon, the time and the added-time text together.
        /// </summary>
        private void SetLeftImageBlockVisibility()
        {
            leftImageView.Visibility = timeTextView.Visibility
                = addittionallyTimeTextView.Visibility
                = ViewStates.Gone;
        }
    }
}
