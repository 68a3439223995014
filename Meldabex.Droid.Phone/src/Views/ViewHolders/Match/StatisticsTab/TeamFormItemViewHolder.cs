/*
 * Shows one team's row in the team form statistics, with place number, logo, a place-change arrow
 * and a winning graphic. The whole TeamFormItemViewModel is bound as the graphic's DataContext.
 * The view model's PreviousPlace is bound to the Place setter, which calls UpdatePlaceImageView.
 * That method picks the arrow and the colours from the current view model and the IsOurTeam flag.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System.Linq.Expressions;
using Meldabex.API.Models;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Controls;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Listeners;
using TextView = Android.Widget.TextView;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.StatisticsTab
{
    public class TeamFormItemViewHolder : CardViewHolder<TeamFormItemViewModel>
    {
        #region Fields

        private TeamWinningGraphicView teamWinningGraphicView;
        private TextView positionTextView;
        private ImageView positionImageView;
        private GlideImageView teamImageView;
        private TextView positionTitleTextView;

        /// <summary>
        /// Title colour for our team's row; other teams get white at alpha 0.4.
        /// </summary>
        private readonly Color OurTeamPositionTextColor = Resource.Color.meldabexMainDark.ToColor();
        private readonly Color OtherTeamPositiontextColor = Color.White.WithAlpha(0.4f);

        private readonly Color WinlineStartGradient = Color.ParseColor("#FF3C00");
        private readonly Color WinlineEndGradient = Color.ParseColor("#FF3C00");

        #endregion

        #region Constructor

        public TeamFormItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The incoming value is ignored. UpdatePlaceImageView reads PreviousPlace and IsOurTeam
        /// from ViewModel instead.
        /// </summary>
        public PreviousPlaceType Place
        {
            set => UpdatePlaceImageView();
        }

        #endregion

        #region Protected methods

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            teamWinningGraphicView = view.FindViewById<TeamWinningGraphicView>(Resource.Id.teamWinningGraphicView);
            positionTextView = view.FindViewById<TextView>(Resource.Id.positionTextView);
            positionImageView = view.FindViewById<ImageView>(Resource.Id.positionImageView);
            teamImageView = view.FindViewById<GlideImageView>(Resource.Id.teamImageView);
            positionTitleTextView = view.FindViewById<TextView>(Resource.Id.positionTitleTextView);
            // The place title is static text, upper-cased once.
            positionTitleTextView.Text = MatchesResources.Place.ToUpper();

            view.FindViewById(Resource.Id.radiusContainerView).SetRoundedCorners(SystemExtentionMethods.DpToPx(12));
            // The listener returns false, so it consumes no touches and they carry on to normal
            // handling.
            ItemView.SetOnTouchListener(new ViewOnTouchListener((_, _) => false));
        }

        protected override void BindData()
        {
            using var viewSet = CreateBindingSet();

            // Passes the whole view model, not one property, so the graphic reads whatever it
            // needs itself.
            viewSet.Bind(teamWinningGraphicView)
                .For(v => v.DataContext)
                .To(vm => vm);

            viewSet.Bind(positionTextView)
                .For(v => v.Text)
                .To(vm => vm.Place);

            viewSet.Bind(teamImageView)
                .For(v => v.ImageUrl)
                .To(vm => vm.Logo);

            viewSet.Bind(this)
                .For(nameof(Place))
                .To(vm => vm.PreviousPlace);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// When the value is NoChanges or there is no view model, this clears the arrow, sets the
        /// title colour and returns early.
        /// </summary>
        private void UpdatePlaceImageView()
        {
            // With a null view model, IsOurTeam == true is false, so the other-team title colour
            // is used.
            if (ViewModel?.PreviousPlace == PreviousPlaceType.NoChanges || ViewModel == null)
            {
                positionImageView.SetImageDrawable(null);
                positionTitleTextView.SetTextColor(
                    ViewModel?.IsOurTeam == true ? OurTeamPositionTextColor : OtherTeamPositiontextColor);
                return;
            }

            // Any value that is neither NoChanges nor Up gets the down arrow. For example, a team
            // that dropped from 3rd to 5th shows ic_arrow_down_icon.
            var resourceId = ViewModel.PreviousPlace == PreviousPlaceType.Up
                ? Resource.Drawable.ic_arrow_up_icon
                : Resource.Drawable.ic_arrow_down_icon;

            positionImageView.SetImageResource(resourceId);
            positionTitleTextView.SetTextColor(
                ViewModel.IsOurTeam ? OurTeamPositionTextColor : OtherTeamPositiontextColor);

            // Only our team's place number is recoloured. For other teams, positionTextView keeps
            // whatever colour it already has.
            if (!ViewModel.IsOurTeam) return;

            positionTextView.SetTextColor(Resource.Color.meldabexMainDark.ToColor());
        }

        #endregion
    }
}
