/*
 * Styles one card in a list of match events so that its colours, centre icon and badges match the
 * event type and whether the event belongs to our team. Views are looked up once in DoInit.
 * BindData then connects them to an EventItemViewModel. Changes to the IsOurTeam binding run
 * SetVisualize, which restyles the whole card from the current ViewModel: first the background,
 * then the centre icon, then the side views, and last the text-colour hook. Virtual colour and
 * card hooks let subclasses change the palette without touching that sequence.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Extensions;
using ColorExtensions = Meldabex.Droid.Phone.Extensions.ColorExtensions;
using AColor = Android.Graphics.Color;
using EventType = Meldabex.API.Models.EventType;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using AndroidX.ConstraintLayout.Widget;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders.Event
{
    public partial class TeamEventViewHolder : CardViewHolder<EventItemViewModel>
    {
        /// <summary>
        /// Score row used by own goals and substitutions. Its score texts and separator are looked
        /// up inside this layout rather than in the whole card.
        /// </summary>
        private LinearLayout topScoreLinearLayout;

        /// <summary>
        /// Score row used by goal, offside, eighty-meter-goal and missed-penalty events.
        /// </summary>
        private LinearLayout bottomScoreLinearLayout;

        /// <summary>
        /// Logo frame. Each event type sets its visibility, so our team's VAR, own goal,
        /// substitution and line-up events can show it while other events hide it.
        /// </summary>
        private FrameLayout backgroundMeldabexLogoFrameLayout;

        private GlideImageView centerImageView;

        /// <summary>
        /// Bound to the view model's IconBase64 through ImageUrl.
        /// </summary>
        private GlideImageView otherTeamLogoImageView;

        private ImageView topRightImageView;

        /// <summary>
        /// Own goals by our team set its alpha to 0.4, and line-ups make it visible. Subclasses can
        /// reach it because it is protected.
        /// </summary>
        protected ImageView eventLogoMeldabex;

        protected TextView timeTextView;

        private TextView topHomeTeamScoreTextView;

        protected TextView topOnTheRoadTeamScoreTextView;

        private TextView bottomHomeTeamScoreTextView;

        protected TextView bottomOnTheRoadTeamScoreTextView;

        private TextView bottomTextView;

        private TextView bottomLeftTextView;

        private TextView topRightTextView;

        protected TextView descriptionTextView;

        private View centerView;

        private View bottomView;

        private View bottomLeftView;

        private View topRightView;

        /// <summary>
        /// firstCard and secondCard are the small card markers: one for a yellow or red card, and
        /// both for a second yellow.
        /// </summary>
        private View firstCard;

        private View secondCard;

        /// <summary>
        /// Card background. SetBackground replaces it on every restyle, either with a resource or
        /// with a drawn border.
        /// </summary>
        protected View backgroundView;

        protected TextView topScoreSeparator;

        protected TextView bottomScoreSeparator;

        /// <summary>
        /// Score block shown only for line-up events. It is rounded by 10 dp in DoInit.
        /// </summary>
        private LinearLayout topScoreView;

        /// <summary>
        /// homeTeamScoreTextView and onTheRoadTeamScoreTextView are found in the whole card and
        /// belong to the line-up score block, not to the top or bottom score rows.
        /// </summary>
        private TextView homeTeamScoreTextView;

        private TextView onTheRoadTeamScoreTextView;

        public TeamEventViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        /// <summary>
        /// Setter-only, and the incoming value is ignored. The binding uses a change here as a
        /// trigger, and SetVisualize reads IsOurTeam from the ViewModel itself.
        /// </summary>
        public bool IsOurTeam
        {
            set => SetVisualize();
        }

        /// <summary>
        /// Fed from Title. For a goal, the fixed MatchesResources.EventGoal text is shown instead.
        /// While ViewModel is null the comparison is false, so the title passes through unchanged.
        /// </summary>
        public string Description
        {
            set
            {
                descriptionTextView.Text = ViewModel?.EventType == EventType.Goal
                    ? MatchesResources.EventGoal
                    : value;
            }
        }

        /// <summary>
        /// The colour hooks return Android resource ids. Some are passed to SetBackgroundResource
        /// and others are turned into colours with ToColor, so an override must return an id that
        /// works for the way it is used.
        /// </summary>
        protected virtual int GetDefaultEventBackgroundResourceColor() => 2131034254;
        protected virtual int GetMeldabexOwnGoalBackgroundColor() => 2131034254;
        protected virtual void ApplyBlueCard() => backgroundView.SetBackgroundResource(2131034941);
        protected virtual void ApplyRedCard() => backgroundView.SetBackgroundResource(2131034256);

        /// <summary>
        /// Draws our team's yellow and second-yellow background as a top-to-bottom gradient of two
        /// colours, with a 12 dp value and a transparent stroke colour.
        /// </summary>
        protected virtual void ApplyYellowCard()
        {
            backgroundView.AddBorder(
                SystemExtentionMethods.DpToPx(12),
                0,
                AColor.Transparent,
                GradientDrawable.Orientation.TopBottom,
                new[]
                {
                    2131034258.ToColor(),
                    2131034257.ToColor()
                });
        }

        /// <summary>
        /// The icon colours fill the card markers. For our team they are also reused at half alpha
        /// as the border of the player-number badge.
        /// </summary>
        protected virtual int GetRedCardIconColor() => 2131034256;

        protected virtual int GetYellowCardIconColor() => 2131034984;

        protected virtual int GetRedEventBackgroundResourceColor() => 2131034251;

        protected virtual int GetBlueEventBackgroundResourceColor() => 2131034249;

        protected virtual int GetYellowEventBackgroundResourceColor() => 2131034252;

        /// <summary>
        /// Runs once per holder, before any binding, so every field used by SetVisualize is
        /// assigned here.
        /// </summary>
        protected override void DoInit(View view)
        {
            base.DoInit(view);

            backgroundView = view.FindViewById<View>(2131296393);
            timeTextView = view.FindViewById<TextView>(2131297295);
            topScoreLinearLayout = view.FindViewById<LinearLayout>(2131297106);
            // The top-row texts are searched inside topScoreLinearLayout, so the ids only need to
            // be unique within that row.
            topHomeTeamScoreTextView = topScoreLinearLayout.FindViewById<TextView>(2131297330);
            topScoreSeparator = topScoreLinearLayout.FindViewById<TextView>(2131297337);
            topOnTheRoadTeamScoreTextView = topScoreLinearLayout.FindViewById<TextView>(2131297332);
            centerView = view.FindViewById<View>(2131296475);
            centerImageView = view.FindViewById<GlideImageView>(2131296473);
            otherTeamLogoImageView = view.FindViewById<GlideImageView>(2131297008);
            descriptionTextView = view.FindViewById<TextView>(2131296548);
            bottomScoreLinearLayout = view.FindViewById<LinearLayout>(2131296428);
            bottomHomeTeamScoreTextView = bottomScoreLinearLayout.FindViewById<TextView>(2131296420);
            bottomOnTheRoadTeamScoreTextView = bottomScoreLinearLayout.FindViewById<TextView>(2131296427);
            bottomLeftView = view.FindViewById<View>(2131296424);
            bottomScoreSeparator = view.FindViewById<TextView>(2131296429);
            bottomLeftTextView = view.FindViewById<TextView>(2131296423);
            topRightView = view.FindViewById<View>(2131297335);
            topRightTextView = view.FindViewById<TextView>(2131297334);
            bottomView = view.FindViewById<View>(2131296432);
            bottomTextView = view.FindViewById<TextView>(2131296431);
            firstCard = view.FindViewById<View>(2131296639);
            secondCard = view.FindViewById<View>(2131297135);
            backgroundMeldabexLogoFrameLayout = view.FindViewById<FrameLayout>(2131296394);
            topRightImageView = view.FindViewById<ImageView>(2131297333);
            eventLogoMeldabex = view.FindViewById<ImageView>(2131297426);
            topScoreView = view.FindViewById<LinearLayout>(2131297336);
            homeTeamScoreTextView = view.FindViewById<TextView>(2131296728);
            onTheRoadTeamScoreTextView = view.FindViewById<TextView>(2131296990);
            // Rounds the background, centre circle and line-up score block by 12, 27 and 10 dp
            // respectively.
            backgroundView.SetRoundedCorners(SystemExtentionMethods.DpToPx(12));
            centerView.SetRoundedCorners(SystemExtentionMethods.DpToPx(27));
            topScoreView.SetRoundedCorners(SystemExtentionMethods.DpToPx(10));
        }

        /// <summary>
        /// Empty hook that runs last in SetVisualize. An override therefore sees every other style
        /// already applied and can recolour text after it.
        /// </summary>
        protected virtual void SetDefaultTextViewColor()
        {
        }

        /// <summary>
        /// Disposing the MvvmCross binding set at the end of the using block applies all of these
        /// bindings together.
        /// </summary>
        protected override void BindData()
        {
            using (var b = CreateBindingSet())
            {
                b.Bind(timeTextView)
                    .For(v => v.Text)
                    .To(vm => vm.Minute);
                // This binding is what restyles the card when a holder is given a new event.
                b.Bind(this)
                    .For(nameof(IsOurTeam))
                    .To(vm => vm.IsOurTeam);
                b.Bind(otherTeamLogoImageView)
                    .For(v => v.ImageUrl)
                    .To(vm => vm.IconBase64);
                b.Bind(topHomeTeamScoreTextView)
                    .For(v => v.Text)
                    .To(vm => vm.HomeTeamScore);
                b.Bind(topOnTheRoadTeamScoreTextView)
                    .For(v => v.Text)
                    .To(vm => vm.OnTheRoadTeamScore);
                b.Bind(bottomHomeTeamScoreTextView)
                    .For(v => v.Text)
                    .To(vm => vm.HomeTeamScore);
                b.Bind(bottomOnTheRoadTeamScoreTextView)
                    .For(v => v.Text)
                    .To(vm => vm.OnTheRoadTeamScore);
                // No For is given here, so the view's default binding target property is used.
                b.Bind(homeTeamScoreTextView)
                    .To(vm => vm.HomeTeamScore);
                b.Bind(onTheRoadTeamScoreTextView)
                    .To(vm => vm.OnTheRoadTeamScore);
                b.Bind(this)
                    .For(nameof(Description))
                    .To(vm => vm.Title);
            }
        }

        /// <summary>
        /// Rebuilds every style from the current ViewModel. The holder is recycled between events,
        /// so nothing set for an earlier event can be trusted.
        /// </summary>
        private void SetVisualize()
        {
            // A binding can fire before a ViewModel is attached, and every step below dereferences
            // it.
            if (ViewModel == null)
            {
                return;
            }

            // SetVisualizeNearbyViews hides all side views before it shows any, so it must run as
            // one unit. SetDefaultTextViewColor stays last so that overrides win.
            SetBackground();
            SetIcon();
            SetVisibleScoreView();
            SetVisualizeNearbyViews();
            SetDefaultTextViewColor();
        }

        /// <summary>
        /// Event types not listed here leave the background as it was last set.
        /// </summary>
        private void SetBackground()
        {
            // EightyMeterGoal is styled like a goal here, as the overlay code below also does.
            switch (ViewModel.EventType)
            {
                case EventType.YellowCard:
                case EventType.SecondYellowCard:
                    // Our yellow or second yellow gets the gradient from ApplyYellowCard. Any
                    // other team's yellow gets a solid border drawable in the default colour
                    // instead of a background resource.
                    if (ViewModel.IsOurTeam)
                    {
                        ApplyYellowCard();
                        break;
                    }

                    backgroundView.AddBorder(
                        SystemExtentionMethods.DpToPx(12),
                        0,
                        AColor.Transparent,
                        GetDefaultEventBackgroundResourceColor().ToColor());
                    break;
                case EventType.RedCard:
                    // A red card uses our team's red background for us and the default background
                    // for any other team.
                    if (ViewModel.IsOurTeam)
                    {
                        ApplyRedCard();
                    }
                    else
                    {
                        SetDefaultCardBackground();
                    }
                    break;
                case EventType.OwnGoal:
                    // An own goal credited to our team also fades the club logo; see
                    // SetMeldabexOwnGoalCardBackground.
                    if (ViewModel.IsOurTeam)
                    {
                        SetMeldabexOwnGoalCardBackground();
                    }
                    else
                    {
                        SetDefaultCardBackground();
                    }
                    break;
                case EventType.LineUp:
                    SetDefaultCardBackground();
                    break;
                case EventType.Goal:
                case EventType.EightyMeterGoal:
                case EventType.Offside:
                case EventType.PenaltyMissed:
                case EventType.VAR:
                case EventType.Substitution:
                    // Goal-like events, VAR and substitutions turn blue for our team and keep the
                    // default background otherwise.
                    if (ViewModel.IsOurTeam)
                    {
                        ApplyBlueCard();
                    }
                    else
                    {
                        SetDefaultCardBackground();
                    }

                    break;
            }
        }

        /// <summary>
        /// Sets the logo to 40% opacity and applies the own-goal background resource.
        /// </summary>
        private void SetMeldabexOwnGoalCardBackground()
        {
            eventLogoMeldabex.Alpha = 0.4f;
            backgroundView.SetBackgroundResource(GetMeldabexOwnGoalBackgroundColor());
        }

        private void SetDefaultCardBackground()
        {
            backgroundView.SetBackgroundResource(GetDefaultEventBackgroundResourceColor());
        }

        /// <summary>
        /// Empty hook called for line-ups just before the logo frame is shown, so an override can
        /// fill the frame first.
        /// </summary>
        protected virtual void SetMeldabexLogoBackground()
        {
        }

        /// <summary>
        /// Places the player-number badges, score rows, card markers and logos around the centre
        /// icon to suit the event type.
        /// </summary>
        private void SetVisualizeNearbyViews()
        {
            // The chained assignment hides all fourteen side views, and then each case turns on
            // only the views it needs. Without this, badges from an earlier event on the recycled
            // view would remain visible.
            bottomLeftTextView.Visibility = topScoreLinearLayout.Visibility = bottomTextView.Visibility = topRightTextView.Visibility = otherTeamLogoImageView.Visibility = bottomScoreLinearLayout.Visibility = backgroundMeldabexLogoFrameLayout.Visibility = topRightImageView.Visibility = topScoreView.Visibility = bottomLeftView.Visibility = bottomView.Visibility = secondCard.Visibility = firstCard.Visibility = topRightView.Visibility = ViewStates.Gone;
            switch (ViewModel.EventType)
            {
                case EventType.VAR:
                    // VAR shows two numbers: PlayerNumber in the bottom-left badge and
                    // SubPlayerNumber in the top-right badge.
                    bottomLeftTextView.Text = ViewModel.PlayerNumber.ToString();
                    topRightTextView.Text = ViewModel.SubPlayerNumber.ToString();
                    topRightTextView.SetTextColor(2131034255.ToColor());
                    // Both VAR badges share one border colour, chosen by IsOurTeam.
                    var borderColor = ViewModel.IsOurTeam ? 2131034941.ToColor() : 2131034189.ToColor();
                    topRightView.AddBorder(SystemExtentionMethods.DpToPx(10), 2, borderColor, AColor.White);
                    bottomLeftView.AddBorder(SystemExtentionMethods.DpToPx(10), 2, borderColor, AColor.White);
                    topRightView.Visibility = bottomLeftView.Visibility = topRightTextView.Visibility = bottomLeftTextView.Visibility = ViewStates.Visible;
                    // The two visibility conversions of IsOurTeam show either the other team's
                    // logo or our logo frame, never both.
                    otherTeamLogoImageView.Visibility = ViewModel.IsOurTeam.ToInvertedVisibility();
                    backgroundMeldabexLogoFrameLayout.Visibility = ViewModel.IsOurTeam.ToVisibility();
                    break;
                // Example: an opposing goal by player 9 shows "9" in black in the bottom badge,
                // with the other team's logo and the bottom score row. The centre icon is the goal
                // image tinted black.
                case EventType.Goal:
                case EventType.Offside:
                case EventType.EightyMeterGoal:
                case EventType.PenaltyMissed:
                    bottomView.AddBorder(SystemExtentionMethods.DpToPx(10), 2, 2131034189.ToColor(), AColor.White);
                    bottomTextView.Text = ViewModel.PlayerNumber.ToString();
                    bottomTextView.SetTextColor(AColor.Black);
                    otherTeamLogoImageView.Visibility = ViewStates.Visible;
                    bottomView.Visibility = bottomTextView.Visibility = bottomScoreLinearLayout.Visibility = ViewStates.Visible;
                    break;
                case EventType.OwnGoal:
                    topRightView.AddBorder(SystemExtentionMethods.DpToPx(10), 2, AColor.Black, AColor.White);
                    // Own goals show a fixed "A" in the top-right badge and the top score row, and
                    // no player number.
                    topRightTextView.Text = "A";
                    topRightTextView.SetTextColor(AColor.Black);
                    topRightTextView.Visibility = topRightView.Visibility = ViewStates.Visible;
                    backgroundMeldabexLogoFrameLayout.Visibility = ViewModel.IsOurTeam.ToVisibility();
                    topScoreLinearLayout.Visibility = ViewStates.Visible;
                    break;
                // Substitutions hide the top-right text and show an icon in the badge instead. The
                // badge border and icon tint follow IsOurTeam.
                case EventType.Substitution:
                    topRightView.AddBorder(
                        SystemExtentionMethods.DpToPx(10),
                        2,
                        ViewModel.IsOurTeam ? 2131034941.ToColor() : AColor.Black,
                        AColor.White);
                    topRightTextView.Visibility = ViewStates.Gone;
                    topRightImageView.SetColorFilter(ViewModel.IsOurTeam ? 2131034941.ToColor() : AColor.Black);
                    topRightView.Visibility = topScoreLinearLayout.Visibility = topRightImageView.Visibility = ViewStates.Visible;
                    backgroundMeldabexLogoFrameLayout.Visibility = ViewModel.IsOurTeam.ToVisibility();
                    break;
                // Example: our team's yellow for player 4 shows "4" in the bottom badge. The badge
                // border is the yellow icon colour at 0.5 alpha, and one yellow marker is drawn
                // with a white border.
                case EventType.YellowCard:
                    bottomView.AddBorder(
                        SystemExtentionMethods.DpToPx(10),
                        2,
                        ViewModel.IsOurTeam ? GetYellowCardIconColor().ToColor().WithAlpha(0.5f) : 2131034189.ToColor(),
                        AColor.White);
                    bottomTextView.SetTextColor(ViewModel.IsOurTeam ? 2131034187.ToColor() : AColor.Black);
                    bottomTextView.Text = ViewModel.PlayerNumber.ToString();
                    firstCard.Visibility = bottomView.Visibility = bottomTextView.Visibility = ViewStates.Visible;
                    firstCard.AddBorder(SystemExtentionMethods.DpToPx(4), 2, AColor.White, GetYellowCardIconColor().ToColor());
                    break;
                // A second yellow draws both markers, the first yellow and the second red, beside
                // the number badge.
                case EventType.SecondYellowCard:
                    bottomView.AddBorder(
                        SystemExtentionMethods.DpToPx(10),
                        2,
                        ViewModel.IsOurTeam ? GetYellowCardIconColor().ToColor().WithAlpha(0.5f) : 2131034189.ToColor(),
                        AColor.White);
                    bottomTextView.SetTextColor(ViewModel.IsOurTeam ? 2131034187.ToColor() : AColor.Black);
                    bottomTextView.Text = ViewModel.PlayerNumber.ToString();
                    firstCard.AddBorder(SystemExtentionMethods.DpToPx(4), 2, AColor.White, GetYellowCardIconColor().ToColor());
                    secondCard.AddBorder(SystemExtentionMethods.DpToPx(4), 2, AColor.White, GetRedCardIconColor().ToColor());
                    bottomTextView.Visibility = bottomView.Visibility = firstCard.Visibility = secondCard.Visibility = ViewStates.Visible;
                    break;
                // A red card uses a single marker in the red icon colour. For our team the badge
                // border is that colour at half alpha.
                case EventType.RedCard:
                    bottomView.AddBorder(
                        SystemExtentionMethods.DpToPx(10),
                        2,
                        ViewModel.IsOurTeam ? GetRedCardIconColor().ToColor().WithAlpha(0.5f) : 2131034189.ToColor(),
                        AColor.White);
                    bottomTextView.SetTextColor(ViewModel.IsOurTeam ? 2131034187.ToColor() : AColor.Black);
                    bottomTextView.Text = ViewModel.PlayerNumber.ToString();
                    firstCard.AddBorder(SystemExtentionMethods.DpToPx(4), 2, AColor.White, GetRedCardIconColor().ToColor());
                    bottomView.Visibility = bottomTextView.Visibility = firstCard.Visibility = ViewStates.Visible;
                    break;
                // Line-ups show no player badges, only the score block and the logo frame.
                case EventType.LineUp:
                    topScoreView.Visibility = ViewStates.Visible;
                    SetMeldabexLogoBackground();
                    backgroundMeldabexLogoFrameLayout.Visibility = ViewStates.Visible;
                    // eventLogoMeldabex is never hidden in this method, so once a line-up shows it,
                    // later events on that recycled view keep it visible.
                    eventLogoMeldabex.Visibility = ViewStates.Visible;
                    break;
            }
        }

        /// <summary>
        /// Sets the centre circle's image and tint for the event type. Types not listed keep the
        /// previous image.
        /// </summary>
        private void SetIcon()
        {
            // The circle is made visible first because the line-up case leaves it Invisible.
            // Invisible rather than Gone keeps its space in the layout.
            centerView.Visibility = ViewStates.Visible;
            switch (ViewModel.EventType)
            {
                case EventType.VAR:
                    centerImageView.SetImageResource(2131165455);
                    centerImageView.SetColorFilter(
                        ViewModel.IsOurTeam ? 2131034187.ToColor() : AColor.Black);
                    break;
                case EventType.Goal:
                case EventType.EightyMeterGoal:
                case EventType.PenaltyMissed:
                case EventType.OwnGoal:
                    centerImageView.SetImageResource(2131165446);
                    centerImageView.SetColorFilter(AColor.Black);
                    break;
                // Offside and substitution use the same image as goals, but their tint depends on
                // IsOurTeam, while goals are always black.
                case EventType.Offside:
                case EventType.Substitution:
                    centerImageView.SetImageResource(2131165446);
                    centerImageView.SetColorFilter(
                        ViewModel.IsOurTeam ? 2131034187.ToColor() : AColor.Black);
                    break;
                case EventType.YellowCard:
                case EventType.RedCard:
                case EventType.SecondYellowCard:
                    // Card events load their image from IconBase64 into a 30 by 40 dp box. A
                    // transparent filter replaces any tint left from an earlier event on the
                    // recycled view.
                    centerImageView.SetImageUrl(ViewModel.IconBase64, (
                        SystemExtentionMethods.DpToPx(30),
                        SystemExtentionMethods.DpToPx(40)));
                    centerImageView.SetColorFilter(AColor.Transparent);
                    break;
                case EventType.LineUp:
                    // Resource id 0 clears the image before the circle is hidden.
                    centerImageView.SetImageResource(0);
                    centerView.Visibility = ViewStates.Invisible;
                    break;
            }
        }
    }
}
