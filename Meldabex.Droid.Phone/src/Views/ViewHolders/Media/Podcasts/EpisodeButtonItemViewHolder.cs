/*
 * Shows an EpisodeButtonItemViewModel as an icon and a title. The holder only binds the two views
 * and adds no click handling of its own; MediaPodcastEpisodeItemViewHolder uses it for the buttons
 * in its bottom action sheet.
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
    public class EpisodeButtonItemViewHolder : CardViewHolder<EpisodeButtonItemViewModel>
    {
        private ImageView iconImageView;
        private TextView titleTextView;

        public EpisodeButtonItemViewHolder(View view, IMvxAndroidBindingContext context)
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
            // The icon is chosen by converting ButtonType through
            // TypeEpisodeButtonEnumToDrawableIdValueConverter to a drawable id, which
            // BindDrawableId then applies to the image.
            set.Bind(iconImageView).For(v => v.BindDrawableId()).To(vm => vm.ButtonType).WithConversion<TypeEpisodeButtonEnumToDrawableIdValueConverter>();
        }
    }
}
