/*
 * Shows a MediaPodcastsButtomItemViewModel as a title and an icon chosen from its ItemType, and
 * runs ClickCommand when a touch on the item ends. ItemType is bound to the write-only EpisodeType
 * property; each time that binding fires, the icon is looked up again from the current view model.
 */
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Android.Views;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.MediaPodcastsButtonsSection;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media.Podcasts
{
    public class MediaPodcastsButtomItemViewHolder : CardViewHolder<MediaPodcastsButtomItemViewModel>
    {
        private TextView titleTextView;
        private ImageView iconImageView;
        public MediaPodcastsButtomItemViewHolder(View view, IMvxAndroidBindingContext context)
            : base(view, context)
        {
        }

        /// <summary>
        /// The setter ignores the value it is given and only calls UpdateImage, which reads
        /// ViewModel.ItemType again. The property exists so the binding has a target that fires on
        /// ItemType changes.
        /// </summary>
        public SelectedEpisodType EpisodeType 
        { 
            set
            {
                UpdateImage();
            }
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            iconImageView = view.FindViewById<ImageView>(Resource.Id.iconImageView);
            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);

            // Consumes every touch and runs ClickCommand once, when the finger is lifted.
            ItemView.SetOnTouchListener(new Listeners.ViewOnTouchListener((v, e) =>
            {
                // The null-conditional checks mean a missing event, view model or command does
                // nothing, while the touch is still consumed.
                if (e?.Action == MotionEventActions.Up)
                    ViewModel?.ClickCommand?.Execute(null);
                return true;
            }));
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();
            set.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
            // Binding to a property of the holder, rather than to the image view, lets UpdateImage
            // map the enum to a drawable in code.
            set.Bind(this).For(nameof(EpisodeType)).To(vm => vm.ItemType);
        }

        private void UpdateImage()
        {
            var imageId = GetImageResource();
            iconImageView.SetImageResource(imageId);
        }



        /// <summary>
        /// Next maps to icon_next_episod and Previous to icon_previous_episod. Any other value, or
        /// a null view model (ItemType then reads as null), returns 0.
        /// </summary>
        private int GetImageResource()
        {
            switch (ViewModel?.ItemType)
            {
                case SelectedEpisodType.Next:
                    return Resource.Drawable.icon_next_episod;

                case SelectedEpisodType.Previous:
                    return Resource.Drawable.icon_previous_episod;

                default:
                    return 0;
            }
        }
    }
}
