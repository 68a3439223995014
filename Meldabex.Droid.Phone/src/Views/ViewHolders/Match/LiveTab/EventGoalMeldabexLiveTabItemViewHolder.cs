/*
 * Shows one match event card with minute, title, text and player photo, all bound from an
 * EventItemViewModel. DoInit rounds the card and captain image and draws a bordered top right
 * badge. The view model's EventType is bound onto this holder, and SetEventType then shows the
 * badge with a one-letter label for the two captain event types and hides it for every other type.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Extensions;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
    public class EventGoalMeldabexLiveTabItemViewHolder : CardViewHolder<EventItemViewModel>
    {
        #region Fields

        private TextView timeTextView;
        private TextView titleTextView;
        private TextView descriptionTextView;
        private GlideImageView playerImageView;

        /// <summary>
        /// The badge background and its label, always shown or hidden together.
        /// </summary>
        private View topRightView;
        private TextView topRightTextView;

        #endregion

        #region Constructor

        public EventGoalMeldabexLiveTabItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// A setter-only binding target that forwards each EventType value to SetEventType.
        /// </summary>
        public EventType EventType
        {
            set => SetEventType(value);
        }

        #endregion

        #region Protected methods

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            timeTextView = view.FindViewById<TextView>(Resource.Id.timeTextView);
            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
            descriptionTextView = view.FindViewById<TextView>(Resource.Id.descitipionTextView);
            playerImageView = view.FindViewById<GlideImageView>(Resource.Id.playerImageView);

            topRightView = view.FindViewById<View>(Resource.Id.topRightView);
            topRightTextView = view.FindViewById<TextView>(Resource.Id.topRightTextView);

            // Rounds the card container with a 12 dp radius and the captain image with 10 dp.
            view.FindViewById(Resource.Id.radiusContainerView).SetRoundedCorners(SystemExtentionMethods.DpToPx(12));
            view.FindViewById<ImageView>(Resource.Id.captainImageView).SetRoundedCorners(SystemExtentionMethods.DpToPx(10));

            // Gives the badge a 7 dp radius, a 1 dp border in the main colour and a white fill.
            topRightView.AddBorder(SystemExtentionMethods.DpToPx(7),
                SystemExtentionMethods.DpToPx(1),
                Resource.Color.meldabexMainColor.ToColor(), Color.White);
        }

        protected override void BindData()
        {
            using var viewSet = CreateBindingSet();

            viewSet.Bind(timeTextView)
                .For(v => v.Text)
                .To(vm => vm.Minute);

            viewSet.Bind(titleTextView)
                .For(v => v.Text)
                .To(vm => vm.Title);

            viewSet.Bind(descriptionTextView)
                .For(v => v.Text)
                .To(vm => vm.Text);

            viewSet.Bind(playerImageView)
                .For(v => v.ImageUrl)
                .To(vm => vm.PlayerPhoto);

            viewSet.Bind(this)
                .For(nameof(EventType))
                .To(vm => vm.EventType);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The default branch hides the badge, so a recycled holder cannot keep a captain label
        /// from its previous event.
        /// </summary>
        private void SetEventType(EventType eventType)
        {
            switch (eventType)
            {
                case EventType.CaptainEvent:
                    SetTopRightViewsVisibility(ViewStates.Visible);
                    topRightTextView.Text = "П";
                    break;
                case EventType.CaptainLossEvent:
                    SetTopRightViewsVisibility(ViewStates.Visible);
                    topRightTextView.Text = "У";
                    break;
                default:
                    SetTopRightViewsVisibility(ViewStates.Gone);
                    break;
            }
        }

        /// <summary>
        /// Applies one state to both views so the label never shows without its background.
        /// </summary>
        private void SetTopRightViewsVisibility(ViewStates viewState)
        {
            topRightTextView.Visibility = viewState;
            topRightView.Visibility = viewState;
        }

        #endregion
    }
}
