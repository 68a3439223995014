/*
 * Shows one vertical line of players on a field diagram, placing each TeamPlayerItemViewModel from
 * the line's Items inside a BindableLinearLayout as a CompositionTabTeamPlayerFieldViewHolder
 * built from the field player layout. DoInit sets up the adapter and selector, and BindData then
 * attaches Items, so the layout must be found before binding.
 */
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Teams;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;
using View = Android.Views.View;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.CompositionTab
{
    public class CompositionTabFieldVerticalLineViewHolder : CardViewHolder<PlayersFieldLineItemViewModel>
    {
        private BindableLinearLayout contentLinearLayout;

        public CompositionTabFieldVerticalLineViewHolder(View view, IMvxAndroidBindingContext bindingContext) : base(view, bindingContext)
        {
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            // The adapter uses this holder's binding context, so child rows bind in the same
            // MvvmCross context. The selector registers only the player type, so any other item
            // type in Items has no template.
            contentLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.ContentLinearLayout);
            contentLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, BindingContext);
            contentLinearLayout.ItemTemplateSelector = new TemplateSelector()
                .AddElement<TeamPlayerItemViewModel, CompositionTabTeamPlayerFieldViewHolder>(Resource.Layout.item_composition_tab_team_player_field);
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();

            set.Bind(contentLinearLayout).For(v => v.ItemsSource).To(vm => vm.Items);
        }
    }
}
