/*
 * Binds one podcast episode in search results to its ViewModel. Title, duration and date go to
 * text views, the cover comes from IconBase64 through the Glide-backed image view, and a tap on
 * the dedicated tap area runs ShowCommand. DoInit looks up the five views once, and BindData needs
 * them.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Search
{
    /// <summary>
    /// Podcast episode found by the search: cover, title, length and date; a tap opens it.
    /// </summary>
    public class SearchPodcastNewEpisodeItemViewHolder : CardViewHolder<EpisodeItemViewModel>
    {
        private GlideImageView photoImageView;
        private TextView titleTextView;
        private TextView timeTextView;
        private TextView dateTextView;
        private View tapView;

        public SearchPodcastNewEpisodeItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            photoImageView = view.FindViewById<GlideImageView>(Resource.Id.photoImageView);
            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
            timeTextView = view.FindViewById<TextView>(Resource.Id.timeTextView);
            dateTextView = view.FindViewById<TextView>(Resource.Id.dateTextView);
            // Clicks are taken by this separate tap area, not by the card root.
            tapView = view.FindViewById<View>(Resource.Id.tapView);
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();

            set.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
            // Duration and Date are shown as the ViewModel gives them; no conversion is done here.
            set.Bind(timeTextView).For(v => v.Text).To(vm => vm.Duration);
            set.Bind(dateTextView).For(v => v.Text).To(vm => vm.Date);
            set.Bind(tapView).For(v => v.BindClick()).To(vm => vm.ShowCommand);
            set.Bind(photoImageView).For(v => v.ImageUrl).To(vm => vm.IconBase64);
        }
    }
}
