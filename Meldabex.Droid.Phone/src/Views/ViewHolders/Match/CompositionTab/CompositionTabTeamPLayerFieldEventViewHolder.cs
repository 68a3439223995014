/*
 * Shows one event group with its icon, bound from IconBase64, and a count label. The Count
 * binding's setter calls UpdateVisualization, which fills the count, shows it only when it is
 * above one, and sizes the icon and rounds the container differently for goal events.
 */
using Android.Views;
using Android.Widget;
using Meldabex.Core.Extentions;
using Meldabex.Core.ViewModels.Matches.Match.Items.Composition;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match.CompositionTab
{
    public class CompositionTabTeamPLayerFieldEventViewHolder : CardViewHolder<TeamPlayerEventsGroupViewModel>
    {
        private GlideImageView iconImageView;
        private TextView countTextView;
        private LinearLayout contentLinearLayout;

        public CompositionTabTeamPLayerFieldEventViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        /// <summary>
        /// Write-only binding target. The pushed value is ignored, and UpdateVisualization rereads
        /// Count from the view model.
        /// </summary>
        public int Count
        {
            set => UpdateVisualization();
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            countTextView = view.FindViewById<TextView>(Resource.Id.item_match_composition_player_special_event_count_text_view);
            iconImageView = view.FindViewById<GlideImageView>(Resource.Id.composition_tab_list_item_player_replacement_image_view);
            contentLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.item_match_composition_player_field_common_events_container);
        }

        protected override void BindData()
        {
            using (var b = CreateBindingSet())
            {
                b.Bind(iconImageView).For(v => v.ImageUrl).To(vm => vm.IconBase64);

                b.Bind(this).For(nameof(Count)).To(vm => vm.Count);
            }
        }

        private void UpdateVisualization()
        {
            if (ViewModel is null)
                return;

            countTextView.Text = ViewModel.Count.ToString();
            // The label is hidden for a single event: a Count of 1 shows only the icon, while a
            // Count of 3 shows "3".
            countTextView.Visibility = (ViewModel.Count <= 1).ToInvertedVisibility();

            var isGoalEvent = ViewModel.EventType.IsGoalEvent();
            var iconLayoutParams = iconImageView.LayoutParameters;
            // Goal events get a 12dp-wide icon and a 9dp corner radius, other events 10dp and 4dp.
            // The parameters are assigned back so the width change takes effect.
            iconLayoutParams.Width = (isGoalEvent ? 12 : 10).DpToPx();
            iconImageView.LayoutParameters = iconLayoutParams;
            contentLinearLayout.SetRoundedCorners((isGoalEvent ? 9 : 4).DpToPx());
        }
    }
}
