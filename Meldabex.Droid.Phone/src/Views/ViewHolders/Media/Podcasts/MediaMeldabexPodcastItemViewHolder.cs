/*
 * Renders one podcast tile: the title, the episode count and the icon are bound from
 * PodcastItemViewModel, and a tap anywhere on the tile runs ItemClickCommand. The icon comes from
 * IconBase64 and goes into the Glide view's ImageUrl, so that string is what the view gets as its
 * image source. The 12 dp rounding is set once in DoInit and is not repeated when the holder is
 * rebound.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Base.Extentions;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media.Podcasts;

public class MediaMeldabexPodcastItemViewHolder : CardViewHolder<PodcastItemViewModel>
{
    private GlideImageView photoImageView;
    private TextView titleTextView;
    private TextView countEpisodesTextView;

    public MediaMeldabexPodcastItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
    {
    }

    protected override void DoInit(View view)
    {
        base.DoInit(view);

        photoImageView = view.FindViewById<GlideImageView>(Resource.Id.photoImageView);
        titleTextView = view.FindViewById<TextView>(Resource.Id.titleTextView);
        countEpisodesTextView = view.FindViewById<TextView>(Resource.Id.countEpisodesTextView);

        photoImageView.SetRoundedCorners(12.DpToPx());
    }

    protected override void BindData()
    {
        using var bindingSet = CreateBindingSet();
        bindingSet.Bind(titleTextView).For(v => v.Text).To(vm => vm.Title);
        bindingSet.Bind(countEpisodesTextView).For(v => v.Text).To(vm => vm.EpisodesCount);
        bindingSet.Bind(photoImageView).For(v => v.ImageUrl).To(vm => vm.IconBase64);
        // Binding the click on ItemView instead of a child view makes the whole tile the click
        // target.
        bindingSet.Bind(ItemView).For(v => v.BindClick()).To(vm => vm.ItemClickCommand);
    }
}
