/*
 * Shows a VideoNewsItemVm as a card with a rounded preview image and a title, both bound to the
 * view model, and a fixed label.
 */
using Meldabex.Core.ViewModels.VideoNews.Items;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Views.ViewHolders.Match;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Extentions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Android.Views;
using Android.Widget;
using FrameLayout = Android.Widget.FrameLayout;
using Meldabex.Core.Resources.Matches;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media.MeldabexTV
{
    public class MediaMeldabexTvVideoItemViewHolder : CardViewHolder<VideoNewsItemVm>
    {
        private GlideImageView imageView;
        private TextView titleTextView;

        public MediaMeldabexTvVideoItemViewHolder(View view, IMvxAndroidBindingContext context)
            : base(view, context)
        {
        }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            imageView = view.FindViewById<GlideImageView>(2131296751);
            titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);

            // The label text comes from MatchesResources.VideoReview once, in DoInit, and is not
            // bound, so it is the same for every item.
            view.FindViewById<TextView>(2131297166).Text = MatchesResources.VideoReview;
            // 12 dp is converted to pixels for the corner radius.
            imageView.SetRoundedCorners(SystemExtentionMethods.DpToPx(12));
        }

        /// <summary>
        /// Each binding set is disposed at the end of the method.
        /// </summary>
        protected override void BindData()
        {
            using var set = CreateBindingSet();

            set.Bind(imageView).For(v => v.ImageUrl).To(vm => vm.PreviewPhotoUrl);
            set.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
        }
    }
}
