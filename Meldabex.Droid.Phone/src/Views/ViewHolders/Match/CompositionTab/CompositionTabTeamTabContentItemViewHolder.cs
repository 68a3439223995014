using System;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Teams;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;
using Meldabex.Droid.Phone.Views.Matches.Match;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.CompositionTab
{
    /// <summary>
    /// One team's panel of the line-ups tab, one page wide: the starters drawn on the pitch line
    /// by line, then the starters and the substitutes as lists, in a vertical scroll view that the
    /// tab keeps in step with the other team's panel.
    /// </summary>
    public class CompositionTabTeamTabContentItemViewHolder : CardViewHolder<CompositionTeamTabItemViewModel>, IMatchBottomTab
    {
        private BindableLinearLayout fieldLinesLinearLayout;
        private BindableLinearLayout mainPlayersLinearLayout;
        private BindableLinearLayout sparePlayersLinearLayout;
        private TextView mainPlayersTitleTextView;
        private TextView sparePlayersTitleTextView;

        public CompositionTabTeamTabContentItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        /// <summary>
        /// The panel's vertical scroll view; the tab mirrors its scrolling onto the other panels.
        /// </summary>
        public NestedScrollView ContentScrollView { get; private set; }

        public Func<bool> CanScroll { get; set; }

        public void ScrollToTop()
        {
            ContentScrollView.ScrollTo(0, 0);
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            ContentScrollView = view.FindViewById<NestedScrollView>(Resource.Id.contentScrollView);
            fieldLinesLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.fieldLinesLinearLayout);
            mainPlayersTitleTextView = view.FindViewById<TextView>(Resource.Id.mainPlayersTitleTextView);
            mainPlayersLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.mainPlayersLinearLayout);
            sparePlayersTitleTextView = view.FindViewById<TextView>(Resource.Id.sparePlayersTitleTextView);
            sparePlayersLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.sparePlayersLinearLayout);

            mainPlayersTitleTextView.Text = MatchesResources.MainComposition;
            sparePlayersTitleTextView.Text = MatchesResources.SpareComposition;

            // All three lists share this card's binding context, so their rows bind within it.
            fieldLinesLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, BindingContext);
            fieldLinesLinearLayout.ItemTemplateSelector = new TemplateSelector()
                .AddElement<PlayersFieldLineItemViewModel, CompositionTabFieldVerticalLineViewHolder>(Resource.Layout.item_composition_tab_field_vertical_line);

            mainPlayersLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, BindingContext);
            mainPlayersLinearLayout.ItemTemplateSelector = new TemplateSelector()
                .AddElement<TeamPlayerItemViewModel, CompositionTabPlayerItemViewHolder>(Resource.Layout.item_composition_tab_player);

            sparePlayersLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, BindingContext);
            sparePlayersLinearLayout.ItemTemplateSelector = new TemplateSelector()
                .AddElement<TeamPlayerItemViewModel, CompositionTabPlayerItemViewHolder>(Resource.Layout.item_composition_tab_player);
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();

            set.Bind(fieldLinesLinearLayout).For(v => v.ItemsSource).To(vm => vm.MainPlayersField);
            set.Bind(mainPlayersLinearLayout).For(v => v.ItemsSource).To(vm => vm.MainPlayers);
            set.Bind(sparePlayersLinearLayout).For(v => v.ItemsSource).To(vm => vm.SparePlayers);
            // With no substitutes the title is hidden with its empty list.
            set.Bind(sparePlayersTitleTextView).For(v => v.BindVisible()).To(vm => vm.IsAvailableSparePlayers);
        }
    }

    /// <summary>
    /// The away team's panel (CompositionTeamTabItemViewModel2): the same content as the home
    /// team's.
    /// </summary>
    public class CompositionTabTeamTabContentItemViewHolder2 : CompositionTabTeamTabContentItemViewHolder
    {
        public CompositionTabTeamTabContentItemViewHolder2(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }
    }
}
