/*
 * Fills the content page of one team tab with its main players list and spare players text. The
 * players layout gets an adapter that shares this holder's binding context, plus a template
 * selector that turns each TeamPlayerItemViewModel into a CompositionTeamPlayerItemViewHolder. No
 * binding set is used here. Instead, a DataContextChanged handler subscribed in the constructor
 * copies MainPlayers and SparePlayersText across, and Dispose removes that handler.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Teams;
using Meldabex.Droid.Phone.Base.Extentions;
using Android.Graphics;
using System;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab
{
    public class CompositionTeamTabContentItemViewHolder : CardViewHolder<CompositionTeamTabItemViewModel>
    {
        #region Fields

        private BindableLinearLayout mainPlayersRecyclerView;
        private TextView sparePlayersTextView;

        #endregion

        #region Constructor

        public CompositionTeamTabContentItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
            // Players are filled in on every non-null data context.
            BindingContext.DataContextChanged += BindingContext_DataContextChanged;
        }

        #endregion

        #region Protected methods

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            mainPlayersRecyclerView = view.FindViewById<BindableLinearLayout>(Resource.Id.mainPlayersRecyclerView);
            sparePlayersTextView = view.FindViewById<TextView>(Resource.Id.sparePlayersTextView);

            // The header label is static text set once here, not bound to the view model.
            view.FindViewById<TextView>(Resource.Id.viewmodeTextView).Text = MatchesResources.SpareComposition;

            // Gives the card container 12 dp rounded corners.
            view.FindViewById(Resource.Id.radiusContainerView).SetRoundedCorners(SystemExtentionMethods.DpToPx(12));

            // The adapter needs the Android binding context so each player row holder can bind to
            // its own item.
            mainPlayersRecyclerView.Adapter = new BindableLinearLayoutAdapter(view.Context, (IMvxAndroidBindingContext)BindingContext);
            mainPlayersRecyclerView.ItemTemplateSelector = new TemplateSelector()
                .AddElement<TeamPlayerItemViewModel, CompositionTeamPlayerItemViewHolder>(Resource.Layout.item_composition_team_player_view);
        }

        /// <summary>
        /// Undoes the constructor's subscription so the binding context no longer calls into a
        /// disposed holder.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing && BindingContext != null)
            {
                BindingContext.DataContextChanged -= BindingContext_DataContextChanged;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Reads the values once per data context change. A later reassignment of MainPlayers or
        /// SparePlayersText on the same view model is therefore not picked up.
        /// </summary>
        private void BindingContext_DataContextChanged(object sender, EventArgs e)
        {
            if (ViewModel == null) return;

            mainPlayersRecyclerView.ItemsSource = ViewModel.MainPlayers;
            sparePlayersTextView.Text = ViewModel.SparePlayersText;
        }

        #endregion
    }
}
