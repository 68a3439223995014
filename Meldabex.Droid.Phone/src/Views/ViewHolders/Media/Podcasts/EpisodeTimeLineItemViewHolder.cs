/*
 * Shows an EpisodeTimeLineItemViewModel as two text lines, a time and a description, each bound
 * one to one to the view model.
 */
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Android.Views;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media.Podcasts
{
    public class EpisodeTimeLineItemViewHolder : CardViewHolder<EpisodeTimeLineItemViewModel>
    {
        private TextView timeTextView;
        private TextView descriptionTextView;

        public EpisodeTimeLineItemViewHolder(View view, IMvxAndroidBindingContext context)
            : base(view, context)
        {
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            timeTextView = view.FindViewById<TextView>(2131297297);
            descriptionTextView = view.FindViewById<TextView>(2131296548);
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();
            // TimeText is shown as given; the view model does any formatting.
            set.Bind(timeTextView).For(v => v.Text).To(vm => vm.TimeText);
            // The description view shows the view model's Title.
            set.Bind(descriptionTextView).For(v => v.Text).To(vm => vm.Title);
        }
    }
}
