/*
 * Binds a TeamPlayerItemViewModel to a list row that shows the player's number, photo, name, a
 * special icon and a row of event groups. DoInit looks up and styles the views once, and BindData
 * then attaches the bindings. The IsOurTeamPlayer binding calls UpdateUI, which recolours the
 * number and then runs SetEventsAndIcons. SetEventsAndIcons picks the special icon and changes
 * layout parameters in place. When the name fits on one line, it also moves the events row out of
 * its parent into the root view.
 */
using System.Linq;
using Android.Content;
using Android.Graphics;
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
using Meldabex.Core.ViewModels.Matches.Match.Items.Live;
using ConstraintLayout = AndroidX.ConstraintLayout.Widget.ConstraintLayout;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.CompositionTab
{
    public class CompositionTabPlayerItemViewHolder : CardViewHolder<TeamPlayerItemViewModel>
    {
        private View numberBackgroundView;
        private TextView numberTextView;
        private GlideImageView playerImageView;
        private TextView playerNameTextView;
        private GlideImageView specialIconImageView;
        private BindableLinearLayout eventsLinearLayout;

        private GlideImageView replacementImageView;
        private TextView replacementTextView;
        private ConstraintLayout replacementImageViewContainer;

        private TextView specialEventCountTextView;
        private View specialEventCountContainer;

        /// <summary>
        /// Root of the item layout, cast from the item view, so the item view must be a ViewGroup
        /// or construction throws. AttachEventsToRightSide moves the events row into this view.
        /// </summary>
        private readonly ViewGroup rootView;

        public CompositionTabPlayerItemViewHolder(View view, IMvxAndroidBindingContext context) : base(
            view,
            context)
        {
            rootView = (ViewGroup)view;
        }

        /// <summary>
        /// Write-only target for the IsOurTeamPlayer binding. Each value the binding pushes reruns
        /// UpdateUI, which is how the team-dependent styling and icon layout get refreshed.
        /// </summary>
        public bool IsOurTeamPlayer
        {
            set => UpdateUI(value);
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            numberBackgroundView = view.FindViewById<View>(Resource.Id.composition_tab_list_item_player_number_background_view);
            numberTextView = view.FindViewById<TextView>(Resource.Id.composition_tab_list_item_player_number_text_view);
            playerImageView = view.FindViewById<GlideImageView>(Resource.Id.composition_tab_list_item_player_number_image_view);
            playerNameTextView = view.FindViewById<TextView>(Resource.Id.composition_tab_list_item_player_name_text_view);
            specialIconImageView = view.FindViewById<GlideImageView>(Resource.Id.composition_tab_list_item_player_special_icon_image_view);
            eventsLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.composition_tab_list_item_player_common_events_linear_layout);
            replacementImageView = view.FindViewById<GlideImageView>(Resource.Id.composition_tab_list_item_player_replacement_image_view);
            replacementImageViewContainer = view.FindViewById<ConstraintLayout>(Resource.Id.composition_tab_list_item_player_replacement_container);
            replacementTextView = view.FindViewById<TextView>(Resource.Id.composition_tab_list_item_player_number_replacement_text_view);
            specialEventCountTextView = view.FindViewById<TextView>(Resource.Id.item_match_composition_player_special_event_count_text_view);
            specialEventCountContainer = view.FindViewById<View>(Resource.Id.item_match_composition_player_special_event_count_container);

            // The events row gets its own adapter that shares this holder's binding context. Each
            // TeamPlayerEventsGroupViewModel item is inflated from
            // item_match_composition_player_event and bound by
            // CompositionTabPlayerEventItemViewHolder.
            eventsLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, (IMvxAndroidBindingContext)BindingContext);
            eventsLinearLayout.ItemTemplateSelector = new TemplateSelector()
                .AddElement<TeamPlayerEventsGroupViewModel, CompositionTabPlayerEventItemViewHolder>(
                    Resource.Layout.item_match_composition_player_event);

            // One-time styling: the number background gets 12dp corners, the special icon a white
            // tint (replaced for goal icons in SetEventsAndIcons), the count badge a border in
            // white and gray_darker, and the photo frame 24dp corners.
            numberBackgroundView.SetRoundedCorners(12.DpToPx());
            specialIconImageView.SetColorFilter(Color.White);
            specialEventCountContainer.AddBorder(8.DpToPx(), 1.DpToPx(), Color.White, Resource.Color.gray_darker.ToColor());
            view.FindViewById<FrameLayout>(Resource.Id.composition_tab_list_item_player_number_image_view_container).SetRoundedCorners(24.DpToPx());
        }

        protected override void BindData()
        {
            using (var b = CreateBindingSet())
            {
                b.Bind(playerNameTextView).For(v => v.Text).To(vm => vm.Name);
                b.Bind(numberTextView).For(v => v.Text).To(vm => vm.Number);
                b.Bind(playerImageView).For(v => v.ImageUrl).To(vm => vm.PhotoPreviewUrl);
                // No target property is named, so the goal count goes to the text view's default
                // binding target.
                b.Bind(specialEventCountTextView).To(vm => vm.GoalEvent.Count);

                // Bound by name because IsOurTeamPlayer has no getter; its setter is what triggers
                // UpdateUI.
                b.Bind(this).For(nameof(IsOurTeamPlayer)).To(vm => vm.IsOurTeamPlayer);
                // The row's items come from PlayerCommonEvents, while UpdateUI decides the row's
                // visibility from EventsGroups.
                b.Bind(eventsLinearLayout).For(v => v.ItemsSource).To(vm => vm.PlayerCommonEvents);
                b.Bind(ItemView).For(v => v.BindClick()).To(vm => vm.ShowCommand);
                b.Bind(replacementImageView).For(v => v.ImageUrl).To(vm => vm.ReplacementEvent.IconBase64);
                b.Bind(replacementTextView).To(vm => vm.ReplacementText);
                // ReplacementText also drives the label's visibility through the visibility
                // converter, so the label collapses when there is no text.
                b.Bind(replacementTextView).For("Visibility").To(vm => vm.ReplacementText).WithConversion<MvxVisibilityValueConverter>();
            }
        }

        private void UpdateUI(bool isOurTeamPlayer)
        {
            // The binding can push IsOurTeamPlayer before a view model is attached, and every
            // later step dereferences ViewModel, so the method returns early.
            if (ViewModel is null)
                return;

            // Own-team numbers get the main colour with white text, others a white background with
            // gray_darker text, so the number contrasts with its background in both cases.
            numberBackgroundView.SetBackgroundColor(isOurTeamPlayer ? Resource.Color.meldabexMainColor.ToColor() : Color.White);
            eventsLinearLayout.Visibility = ViewModel.EventsGroups.Any() ? ViewStates.Visible : ViewStates.Gone;
            numberTextView.SetTextColor(isOurTeamPlayer ? Color.White : Resource.Color.gray_darker.ToColor());
            (playerImageView.Parent as View).Visibility = ViewModel.IsOurTeamPlayer.ToVisibility();

            SetEventsAndIcons();
        }

        private void SetEventsAndIcons()
        {
            // The replacement icon is re-anchored to the number only for players of the other
            // team; own-team rows keep its layout position.
            if (ViewModel.IsOurTeamPlayer is false)
                AttachReplacementIconToPlayerNumber();

            // The goal-count badge is hidden first so that only the goal branch below can show it
            // again.
            specialEventCountContainer.Visibility = ViewStates.Gone;
            // Only one special icon source is used, in this order: role icon, then goal event, and
            // otherwise, with no replacement and at least one common event, the events row may
            // move next to the name.
            if (ViewModel.HasRoleIcon)
                specialIconImageView.ImageUrl = ViewModel.RoleIcon;
            else if (ViewModel.HasGoalEvent)
            {
                specialIconImageView.ImageUrl = ViewModel.GoalEvent.IconBase64;
                // Replaces the white tint set in DoInit with a transparent one so the goal icon
                // keeps its own colours.
                specialIconImageView.SetColorFilter(Color.Transparent);
                // The badge appears only for repeated goals: a Count of 2 shows it, while a Count
                // of 1 keeps it hidden.
                specialEventCountContainer.Visibility = (ViewModel.GoalEvent.Count > 1).ToVisibility();
            }
            else if (ViewModel.HasReplacementEvent is false && ViewModel.HasAnyCommonEvent)
            {
                // LineCount is known only after the text has been laid out, so the check is posted
                // to run after layout.
                playerNameTextView.Post(() =>
                {
                    // Only a name on a single line leaves room beside it for the events row; a
                    // wrapped name keeps the row where it is.
                    if (playerNameTextView.LineCount <= 1)
                        AttachEventsToRightSide();
                });
            }

            if (ViewModel.HasReplacementEvent is false)
            {
                // The events layout may sit in a RelativeLayout or, after AttachEventsToRightSide
                // has moved it, in the ConstraintLayout root; both use margin parameters.
                var clp = (ViewGroup.MarginLayoutParams)eventsLinearLayout.LayoutParameters;
                // Without a replacement event, the events row is given no left offset.
                clp.LeftMargin = 0;
                eventsLinearLayout.LayoutParameters = clp;
                eventsLinearLayout.RequestLayout();
            }
        }

        private void AttachReplacementIconToPlayerNumber()
        {
            // The cast requires the container's parent to be a ConstraintLayout.
            var clp = (ConstraintLayout.LayoutParams)replacementImageViewContainer.LayoutParameters;
            clp.LeftMargin = -(9.DpToPx());
            clp.BottomMargin = -(11. DpToPx());
            // The container's start is anchored to the number's end and the two bottoms are
            // aligned. The negative margins then pull it back 9dp horizontally and push it 11dp
            // lower.
            clp.StartToEnd = Resource.Id.composition_tab_list_item_player_number_text_view;
            clp.BottomToBottom = Resource.Id.composition_tab_list_item_player_number_text_view;
            replacementImageViewContainer.LayoutParameters = clp;
            replacementImageViewContainer.RequestLayout();
        }

        private void AttachEventsToRightSide()
        {
            ((ViewGroup)eventsLinearLayout.Parent).RemoveView(eventsLinearLayout);
            // AddView converts the row's existing layout parameters into ConstraintLayout
            // parameters, which is why the cast below succeeds.
            rootView.AddView(eventsLinearLayout);
            var eventsConstraintLayoutParams = (ConstraintLayout.LayoutParams)eventsLinearLayout.LayoutParameters;
            // Constraining the row to the root's end, top and bottom pins it to the right edge and
            // centres it vertically.
            eventsConstraintLayoutParams.EndToEnd = rootView.Id;
            eventsConstraintLayoutParams.TopToTop = rootView.Id;
            eventsConstraintLayoutParams.BottomToBottom = rootView.Id;
            // This margin is in raw pixels, unlike the DpToPx values used elsewhere.
            eventsConstraintLayoutParams.MarginEnd = 24;
            eventsLinearLayout.LayoutParameters = eventsConstraintLayoutParams;
            eventsLinearLayout.RequestLayout();
        }
    }
}
