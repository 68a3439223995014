/*
 * Binds one event item to a rounded card. Minute and title go straight into text views. The event
 * type arrives through a write-only EventType property, which recolors the text through a subclass
 * hook and then picks the center icon and the top-right badge. DoInit looks up every view, styles
 * the corners and badge border and sets the default background, so it must run before any binding
 * fires. Subclasses change the look through GetEventDefaultResourceColor and
 * SetDefaultTextViewColor.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Extensions;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders.Event
{
    public class MatchEventViewHolder : CardViewHolder<EventItemViewModel>
    {
        protected TextView timeTextView;
        private ImageView centerImageView;
        protected TextView descriptionTextView;
        private TextView topRightTextView;
        private ImageView topRightImageView;
        private View topRightView;
        private View backgroundView;

        public MatchEventViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context) { }

        /// <summary>
        /// This is virtual so subclasses can swap the card's default background resource; it is
        /// read only once, in DoInit.
        /// </summary>
        protected virtual int GetEventDefaultResourceColor() => 2131034254;

        /// <summary>
        /// This is the write-only target of the string-named "EventType" binding, so renaming it
        /// silently breaks that binding. Each new value redraws both the colors and the icon.
        /// </summary>
        public EventType EventType
        {
            set => SetVisualize(value);
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            backgroundView = view.FindViewById<View>(2131296393);
            timeTextView = view.FindViewById<TextView>(2131297295);
            centerImageView = view.FindViewById<ImageView>(2131296473);
            descriptionTextView = view.FindViewById<TextView>(2131296548);
            topRightImageView = view.FindViewById<ImageView>(2131297333);
            topRightTextView = view.FindViewById<TextView>(2131297334);
            topRightView = view.FindViewById<View>(2131297335);

            view.FindViewById<View>(2131296475)
                   .SetRoundedCorners(27.DpToPx());

            backgroundView.SetRoundedCorners(12.DpToPx());

            topRightView.AddBorder(10.DpToPx(), 2.0f, Color.Black, Color.White);

            // In this class the background is set only here and not per event type, so a recycled
            // card keeps this resource.
            backgroundView.SetBackgroundResource(GetEventDefaultResourceColor());
            // The badge text is fixed; SetIcon only toggles whether it is visible.
            topRightTextView.Text = "П";
        }

        protected override void BindData()
        {
            using var bindingSet = CreateBindingSet();

            bindingSet.Bind(timeTextView)
                   .For(v => v.Text)
                   .To(vm => vm.Minute);

            bindingSet.Bind(descriptionTextView)
                   .For(v => v.Text)
                   .To(vm => vm.Title);

            // Binding the holder itself routes vm.EventType into the EventType setter by its name.
            bindingSet.Bind(this)
              .For("EventType")
              .To(vm => vm.EventType);
        }

        private void SetVisualize(EventType eventType)
        {
            // Colors are set before the icon. The base hook is empty, so only subclasses recolor
            // the text.
            SetDefaultTextViewColor();
            SetIcon(eventType);
        }

        private void SetIcon(EventType eventType)
        {
            // This is the default icon, kept for both red types and for any type not listed in the
            // switch.
            int resourceId = 2131165458;
            var isYellow = false;
            var isRed = false;

            switch (eventType)
            {
                case EventType.RedStrict:
                case EventType.RedFror2:
                    {
                        isRed = true;
                        break;
                    }
                case EventType.Yellow:
                    {
                        resourceId = 2131165446;
                        isYellow = true;
                        break;
                    }
                case EventType.Goal:
                    {
                        resourceId = 2131165446;
                        break;
                    }
            }

            // Example: Yellow sets the alternate icon, shows the text badge, hides the image badge
            // and shows the badge frame. RedStrict keeps the default icon and shows the image
            // badge and frame. Any other type hides all three.
            centerImageView.SetImageResource(resourceId);
            topRightImageView.Visibility = (isRed).ToVisibility();
            topRightTextView.Visibility = (isYellow).ToVisibility();
            topRightView.Visibility = (isRed || isYellow).ToVisibility();
        }

        protected virtual void SetDefaultTextViewColor() { }
    }
}
