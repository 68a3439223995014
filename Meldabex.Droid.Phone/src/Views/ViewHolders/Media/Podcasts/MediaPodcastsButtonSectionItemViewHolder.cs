/*
 * Displays the podcast buttons section in a bindable linear layout instead of a recycling list.
 * DoInit gives the layout an adapter and a template selector that inflates
 * layout_item_media_podcasts_button for each MediaPodcastsButtomItemViewModel, and rounds the
 * container's corners to 12 dp. BindData only connects the section's Items to the layout. The
 * adapter and the selector are therefore in place before any items are bound.
 */
using Android.Views;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.MediaPodcastsButtonsSection;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media.Podcasts;

public class MediaPodcastsButtonSectionItemViewHolder : CardViewHolder<MediaPodcastsButtonSectionViewModel>
{
    private BindableLinearLayout contentLinearLayout;

    public MediaPodcastsButtonSectionItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
    {
    }

    protected override void DoInit(View view)
    {
        base.DoInit(view);

        contentLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.contentLinearLayout);
        // The adapter shares this holder's binding context, so the child button views are bound
        // within it.
        contentLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, BindingContext);
        contentLinearLayout.ItemTemplateSelector = new TemplateSelector()
            .AddElement<MediaPodcastsButtomItemViewModel, MediaPodcastsButtomItemViewHolder>(
                Resource.Layout.layout_item_media_podcasts_button);

        contentLinearLayout.SetRoundedCorners(12.DpToPx());
    }

    protected override void BindData()
    {
        using var bindingSet = CreateBindingSet();
        bindingSet.Bind(contentLinearLayout).For(v => v.ItemsSource).To(vm => vm.Items);
    }
}
