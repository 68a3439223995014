/*
 * Overrides the colors and background resources of a team event card. Most text colors come from
 * EventTextColorHelper, but the top score separator and top team score are always black. Blue, red
 * and yellow cards each get their own background resource. The logo image is darkened with a black
 * color filter. Every override here is a hook that the base TeamEventViewHolder calls.
 */
using Android.Graphics;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Helpers;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders.Event
{
    public class ClosestMatchTeamEventViewHolder : TeamEventViewHolder
    {
        public ClosestMatchTeamEventViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context) { }

        protected override void SetDefaultTextViewColor()
        {
            void SetTextViewsColor(Color color)
            {
                descriptionTextView.SetTextColor(color);
                timeTextView.SetTextColor(color);
                bottomOnTheRoadTeamScoreTextView.SetTextColor(color);
                bottomScoreSeparator.SetTextColor(color);
            };

            // The top pair is fixed black whatever the event, so only the bottom score views and
            // the time and description text follow the helper's color.
            topScoreSeparator.SetTextColor(Color.Black);
            topOnTheRoadTeamScoreTextView.SetTextColor(Color.Black);
            SetTextViewsColor(EventTextColorHelper.GetTextColor(ViewModel.IsOurTeam, ViewModel.EventType));
        }

        protected override int GetDefaultEventBackgroundResourceColor() => 2131034250;

        /// <summary>
        /// This is a separate background for own-goal events, distinct from the default above.
        /// </summary>
        protected override int GetMeldabexOwnGoalBackgroundColor() => 2131034253;

        protected override void ApplyBlueCard() => backgroundView.SetBackgroundResource(2131034249);

        protected override void ApplyRedCard() => backgroundView.SetBackgroundResource(2131034251);

        protected override void ApplyYellowCard() => backgroundView.SetBackgroundResource(2131034252);

        /// <summary>
        /// The red icon color reuses the red card background id, and the yellow icon color reuses
        /// the yellow one.
        /// </summary>
        protected override int GetRedCardIconColor() => 2131034251;

        protected override int GetYellowCardIconColor() => 2131034252;

        /// <summary>
        /// This tints the logo image itself through a color filter, not its background, using black
        /// passed through WithAlpha(0.2f).
        /// </summary>
        protected override void SetMeldabexLogoBackground() => eventLogoMeldabex.SetColorFilter(Color.Black.WithAlpha(0.2f));
    }
}
