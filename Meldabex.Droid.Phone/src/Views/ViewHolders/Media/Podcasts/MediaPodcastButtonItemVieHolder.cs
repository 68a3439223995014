/*
 * Shows a MediaPodcastButtonItemViewModel as an icon and a title, and runs the view model's
 * ClickCommand when the whole row is clicked.
 */
using Android.Widget;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Android.Views;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Droid.Phone.Converters;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media.Podcasts
{
    public class MediaPodcastButtonItemVieHolder : CardViewHolder<MediaPodcastButtonItemViewModel>
    {
        private ImageView iconImageView;
        private TextView titleTextView;

        public MediaPodcastButtonItemVieHolder(View view, IMvxAndroidBindingContext context)
            : base(view, context)
        {
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            iconImageView = view.FindViewById<ImageView>(Resource.Id.iconImageView);
            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();
            set.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
            // The icon goes through the same enum-to-drawable converter that
            // EpisodeButtonItemViewHolder uses, but it is fed from TypeButton here.
            set.Bind(iconImageView).For(v => v.BindDrawableId()).To(vm => vm.TypeButton).WithConversion<TypeEpisodeButtonEnumToDrawableIdValueConverter>();

            // The click is bound on ItemView, so a tap anywhere on the row runs ClickCommand.
            set.Bind(ItemView).For(v => v.BindClick()).To(vm => vm.ClickCommand);
        }
    }
}
