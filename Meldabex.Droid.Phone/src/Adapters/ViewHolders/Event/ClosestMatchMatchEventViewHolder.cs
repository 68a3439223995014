/*
 * Recolors a match event card's minute and description text from the event's team flag and type,
 * and gives the card a different default background resource than its base class.
 */
using Android.Graphics;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Droid.Phone.Helpers;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders.Event
{
    public class ClosestMatchMatchEventViewHolder : MatchEventViewHolder
    {
        public ClosestMatchMatchEventViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context) { }

        protected override void SetDefaultTextViewColor()
        {
            void SetTextViewsColor(Color color)
            {
                descriptionTextView.SetTextColor(color);
                timeTextView.SetTextColor(color);
            };

            // EventTextColorHelper picks one color from both IsOurTeam and EventType. The base
            // class calls this each time the bound EventType changes, before it sets the icon.
            SetTextViewsColor(EventTextColorHelper.GetTextColor(ViewModel.IsOurTeam, ViewModel.EventType));
        }

        /// <summary>
        /// The base DoInit applies this resource once as the card background.
        /// </summary>
        protected override int GetEventDefaultResourceColor() => 2131034250;
    }
}
