/*
 * Shows the new-episodes section. A title and a "more" label are set once in DoInit as literal
 * strings, so they never change with the view model. A bindable linear list inflates
 * layout_item_media_podcasts_new_episode through MediaPodcastsNewEpisodeItemViewHolder for each
 * EpisodeItemViewModel in Items. A click on the "more" label runs OpenMoreNewEpisodesCommand.
 */
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.NewEpisodesSection;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media.Podcasts;

public class MediaPodcastsNewEpisodesSectionItemViewHolder : CardViewHolder<NewEpisodesSectionViewModel>
{
    private TextView moreTextView;
    private BindableLinearLayout contentLinearLayout;

    public MediaPodcastsNewEpisodesSectionItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
    {
    }

    protected override void DoInit(View view)
    {
        base.DoInit(view);

        moreTextView = view.FindViewById<TextView>(Resource.Id.moreTextView);
        contentLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.contentLinearLayout);
        // The adapter and the template selector are set here, before BindData supplies Items.
        contentLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, BindingContext);
        contentLinearLayout.ItemTemplateSelector = new TemplateSelector()
            .AddElement<EpisodeItemViewModel, MediaPodcastsNewEpisodeItemViewHolder>(
                Resource.Layout.layout_item_media_podcasts_new_episode);

        // The title view is looked up and written without being kept in a field, since nothing
        // binds to it later.
        view.FindViewById<TextView>(Resource.Id.titleTextView).Text = "Новые эпизоды";
        moreTextView.Text = "БОЛЬШЕ";
    }

    protected override void BindData()
    {
        using var bindingSet = CreateBindingSet();
        bindingSet.Bind(moreTextView).For(v => v.BindClick()).To(vm => vm.OpenMoreNewEpisodesCommand);
        bindingSet.Bind(contentLinearLayout).For(v => v.ItemsSource).To(vm => vm.Items);
    }
}
