/*
 * Shows one player row in a team composition list, binding name, number, photo, role icon and a
 * click command to a TeamPlayerItemViewModel. DoInit caches the child views and styles them once.
 * BindData then wires the bindings, including one that pushes the view model's IsOurTeamPlayer
 * flag into this holder. That flag is restyled in UpdateUI, which recolours the number badge and
 * toggles the photo container.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Teams;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Extensions;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
    public class CompositionTeamPlayerItemViewHolder : CardViewHolder<TeamPlayerItemViewModel>
    {
        #region Fields

        private View numberBackgroundView;
        private TextView numberTextView;
        private GlideImageView playerImageView;
        private TextView playerNameTextView;
        private GlideImageView typePlayerImageView;

        #endregion

        #region Constructor

        public CompositionTeamPlayerItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Has no getter. It exists only as a binding target, so every new IsOurTeamPlayer value
        /// from the view model goes straight into UpdateUI.
        /// </summary>
        public bool IsOurTeamPlayer
        {
            set => UpdateUI(value);
        }

        #endregion

        #region Protected methods

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            numberBackgroundView = view.FindViewById(Resource.Id.numberBackgroundView);
            numberTextView = view.FindViewById<TextView>(Resource.Id.numberTextView);
            playerImageView = view.FindViewById<GlideImageView>(Resource.Id.playerImageView);
            playerNameTextView = view.FindViewById<TextView>(Resource.Id.playerNameTextView);
            typePlayerImageView = view.FindViewById<GlideImageView>(Resource.Id.typePlayerImageView);

            // Rounds the number badge with a 12 dp radius; DpToPx turns it into pixels for the
            // current screen density.
            numberBackgroundView.SetRoundedCorners(SystemExtentionMethods.DpToPx(12));
            // Tints the role icon white regardless of the colours in the loaded image.
            typePlayerImageView.SetColorFilter(Color.White);
            view.FindViewById<FrameLayout>(Resource.Id.playerContainerView).SetRoundedCorners(SystemExtentionMethods.DpToPx(24));
        }

        protected override void BindData()
        {
            using var viewSet = CreateBindingSet();

            viewSet.Bind(playerNameTextView)
                .For(v => v.Text)
                .To(vm => vm.Name);
            viewSet.Bind(numberTextView)
                .For(v => v.Text)
                .To(vm => vm.Number);
            viewSet.Bind(playerImageView)
                .For(v => v.ImageUrl)
                .To(vm => vm.PhotoPreviewUrl);
            viewSet.Bind(typePlayerImageView)
                .For(v => v.ImageUrl)
                .To(vm => vm.RoleIcon);

            // Binds by property name onto the holder itself, which routes the flag through the
            // IsOurTeamPlayer setter.
            viewSet.Bind(this)
                .For(nameof(IsOurTeamPlayer))
                .To(vm => vm.IsOurTeamPlayer);

            // Taps anywhere on the row run the view model's ShowCommand.
            viewSet.Bind(ItemView)
                .For(v => v.BindClick())
                .To(vm => vm.ShowCommand);
        }

        #endregion

        #region Private methods

        private void UpdateUI(bool isOurTeamPlayer)
        {
            // While no view model is attached, the views are left exactly as they were.
            if (ViewModel == null) return;

            ((View)playerImageView.Parent).Visibility = isOurTeamPlayer.ToVisibility();

            // Our player gets a main-colour badge with a white number. Any other player gets a
            // white badge with the second main colour for the number, so the two cases swap
            // foreground and background.
            numberBackgroundView.SetBackgroundColor(isOurTeamPlayer ? Resource.Color.meldabexMainColor.ToColor() : Color.White);
            numberTextView.SetTextColor(isOurTeamPlayer ? Color.White : Resource.Color.meldabexMainColorSecond.ToColor());
        }

        #endregion
    }
}
