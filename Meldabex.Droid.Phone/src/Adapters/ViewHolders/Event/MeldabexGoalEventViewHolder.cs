/*
 * Shows one goal event row as a card. DoInit looks up the minute, player photo, description and
 * both team score views and rounds the container's corners. BindData then binds these views to the
 * matching EventItemViewModel properties. The fields set in DoInit are the binding targets, so
 * they must be found before BindData runs.
 */
using System.Linq.Expressions;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Converters.Match;
using Meldabex.Droid.Phone.Extensions;

namespace Meldabex.Droid.Phone.Adapters.ViewHolders.Event
{
    public class MeldabexGoalEventViewHolder : CardViewHolder<EventItemViewModel>
    {
        /// <summary>
        /// View references are assigned in DoInit and read only by BindData.
        /// </summary>
        private Android.Widget.TextView timeTextView;
        private GlideImageView playerImageView;
        private Android.Widget.TextView descriptionTextView;
        private Android.Widget.TextView homeTeamScoreTextView;
        private Android.Widget.TextView onTheRoadTeamScoreTextView;

        public MeldabexGoalEventViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {

        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            timeTextView = view.FindViewById<Android.Widget.TextView>(Droid.Phone.Resource.Id.eventTimeLabel);
            playerImageView = view.FindViewById<GlideImageView>(Droid.Phone.Resource.Id.playerPhotoImage);
            descriptionTextView = view.FindViewById<Android.Widget.TextView>(Droid.Phone.Resource.Id.descriptionLabel);
            homeTeamScoreTextView = view.FindViewById<Android.Widget.TextView>(Droid.Phone.Resource.Id.homeTeamScoreLabel);
            onTheRoadTeamScoreTextView = view.FindViewById<Android.Widget.TextView>(Droid.Phone.Resource.Id.onTheRoadTeamScoreLabel);

            // A corner radius of 10 dp is converted to pixels for the current screen density
            // before the container is rounded.
            view.FindViewById<Android.Widget.LinearLayout>(Droid.Phone.Resource.Id.itemContainerView).SetRoundedCorners(10.DpToPx());
        }


        protected override void BindData()
        {
            // The bindings collected by the set are applied when it is disposed at the end of the
            // method.
            using var set = this.CreateBindingSet<MeldabexGoalEventViewHolder, EventItemViewModel>();

            set.Bind(timeTextView)
               .For(v => v.Text)
               .To(vm => vm.Minute);
            set.Bind(descriptionTextView)
              .For(v => v.Text)
              .To(vm => vm.Title);
            set.Bind(homeTeamScoreTextView)
              .For(v => v.Text)
              .To(vm => vm.HomeTeamScore);
            set.Bind(onTheRoadTeamScoreTextView)
              .For(v => v.Text)
              .To(vm => vm.OnTheRoadTeamScore);
            // The photo value goes through PlayerImageValueConverter, with the image view passed
            // as the converter parameter, before it becomes the ImageUrl.
            set.Bind(playerImageView)
              .For(v => v.ImageUrl)
              .To(vm => vm.PlayerPhoto)
              .WithConversion<PlayerImageValueConverter>(playerImageView);
        }
    }
}
