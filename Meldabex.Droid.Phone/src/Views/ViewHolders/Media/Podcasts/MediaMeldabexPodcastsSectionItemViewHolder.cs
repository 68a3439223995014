/*
 * Shows a section of podcast tiles as a nested, horizontally scrolling grid inside an outer card.
 * DoInit builds the inner list once. It gets an adapter that shares this holder's binding context,
 * a grid layout manager, and a template selector that maps each PodcastItemViewModel to
 * MediaMeldabexPodcastItemViewHolder. BindData then only swaps the inner list's Items source, so a
 * recycled holder reuses the same adapter and layout manager.
 */
using Android.Views;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.MeldabexPodcastsSection;
using MvvmCross.DroidX.RecyclerView;
using Meldabex.Droid.Phone.Base;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using AndroidX.RecyclerView.Widget;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Media.Podcasts;

public class MediaMeldabexPodcastsSectionItemViewHolder : CardViewHolder<MeldabexPodcastsSectionViewModel>
{
    private MvxRecyclerView contentRecyclerView;

    public MediaMeldabexPodcastsSectionItemViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
    {
    }

    protected override void DoInit(View view)
    {
        base.DoInit(view);

        contentRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.contentRecyclerView);
        contentRecyclerView.Adapter = new RecycleViewBindableAdapter(BindingContext);
        // With horizontal orientation a span count of 2 means two rows filled column by column.
        // Items 0 and 1 stack in the first column and item 2 starts the second.
        contentRecyclerView.SetLayoutManager(new MvxGuardedGridLayoutManager(view.Context, 2, RecyclerView.Horizontal, false));
        contentRecyclerView.ItemTemplateSelector =
            new TemplateSelector().AddElement<PodcastItemViewModel, MediaMeldabexPodcastItemViewHolder>(2131493052);

        contentRecyclerView.AddOnItemTouchListener(new DisallowInterceptItemTouchListener());
    }

    protected override void BindData()
    {
        using var bindingSet = CreateBindingSet();
        bindingSet.Bind(contentRecyclerView).For(v => v.ItemsSource).To(vm => vm.Items);
    }
}
