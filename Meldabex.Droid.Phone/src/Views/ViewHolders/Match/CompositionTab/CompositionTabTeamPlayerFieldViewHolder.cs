/*
 * Renders a player as a compact badge: the number on an 18dp-rounded background, a role icon shown
 * only for captains, and a row of event groups drawn by
 * CompositionTabTeamPLayerFieldEventViewHolder. DoInit finds and styles the views and installs a
 * touch listener that runs ShowCommand. BindData wires the view-model values, and the IsOurTeam
 * binding drives UpdateUI, which colours the badge by team.
 */
using Android.Views;
using Android.Widget;
using Meldabex.Core.ViewModels.Matches.Match.Items.Composition;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Teams;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Visibility;
using MvvmCross.ViewModels;
using Android.Graphics;
using Meldabex.Droid.Phone.Listeners;
using AndroidX.RecyclerView.Widget;
using Android.Content;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.CompositionTab
{
    public class CompositionTabTeamPlayerFieldViewHolder : CardViewHolder<TeamPlayerItemViewModel>
    {
        private View backgroundView;
        private TextView positionTextView;
        private BindableLinearLayout eventsLinearLayout;
        private GlideImageView roleIconImageView;

        public CompositionTabTeamPlayerFieldViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        /// <summary>
        /// Write-only target bound by name to IsOurTeamPlayer; each value it receives reruns
        /// UpdateUI.
        /// </summary>
        public bool IsOurTeam
        {
            set => UpdateUI(value);
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            backgroundView = view.FindViewById<View>(Resource.Id.composition_tab_list_item_player_field_background_view);
            positionTextView = view.FindViewById<TextView>(Resource.Id.composition_tab_list_item_player_field_position_text_view);
            eventsLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.composition_tab_list_item_player_field_common_events_linear_layout);
            roleIconImageView = view.FindViewById<GlideImageView>(Resource.Id.composition_tab_list_item_player_field_captain_icon_image_view);

            // Each TeamPlayerEventsGroupViewModel in the row is inflated from
            // item_match_composition_player_field_event and bound by
            // CompositionTabTeamPLayerFieldEventViewHolder, using this holder's binding context.
            eventsLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, (IMvxAndroidBindingContext)BindingContext);
            eventsLinearLayout.ItemTemplateSelector = new TemplateSelector()
                .AddElement<TeamPlayerEventsGroupViewModel, CompositionTabTeamPLayerFieldEventViewHolder>(
                    Resource.Layout.item_match_composition_player_field_event);

            backgroundView.SetRoundedCorners(18.DpToPx());
            // The role icon sits on a white background with 7dp corners.
            roleIconImageView.SetRoundedCorners(7.DpToPx());
            roleIconImageView.SetBackgroundColor(Color.White);

            // The touch is consumed so the release arrives here; ShowCommand runs once, on release.
            // A scroll taken over by the parent ends in a cancel and runs nothing.
            backgroundView.SetOnTouchListener(new ViewOnTouchListener((v, e) =>
            {
                // Both the view model and its command may be null, and in that case the release
                // runs nothing.
                if (e.ActionMasked == MotionEventActions.Up)
                    ViewModel?.ShowCommand?.Execute();
                return true;
            }));
        }

        protected override void BindData()
        {
            using (var b = CreateBindingSet())
            {
                b.Bind(positionTextView).For(v => v.Text).To(vm => vm.Number);

                b.Bind(this).For("IsOurTeam").To(vm => vm.IsOurTeamPlayer);
                // The badge's events row lists EventsGroups.
                b.Bind(eventsLinearLayout).For(v => v.ItemsSource).To(vm => vm.EventsGroups);

                b.Bind(roleIconImageView).For("ImageUrl").To(vm => vm.RoleIcon);
                // The icon image comes from RoleIcon, but its visibility follows IsCaptain alone.
                b.Bind(roleIconImageView).For("Visibility").To(vm => vm.IsCaptain).WithConversion<MvxVisibilityValueConverter>();
            }
        }

        private void UpdateUI(bool isOurTeam)
        {
            // For players of the other team, the role icon is tinted black.
            if (isOurTeam is false)
                roleIconImageView.SetColorFilter(Color.Black);

            // Own-team badges use the white colour resource, other badges black.
            backgroundView.SetBackgroundColor(isOurTeam ? Resource.Color.white.ToColor() : Color.Black);
        }
    }
}
