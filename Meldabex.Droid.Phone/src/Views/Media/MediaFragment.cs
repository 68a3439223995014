/*
 * Shows the media section as a sliding tab view whose pages come from the view model's Tabs list.
 * OnCreateView lets the base class inflate the layout, then InitializeControls finds the tab view
 * and attaches an adapter, and Bind links the adapter's items to Tabs and the selected index to
 * the view model's SelectedIndex. When the selected page changes, its view holder is told to
 * update if it supports that. ScrollToTop scrolls the current page up, or rebinds every page when
 * that page cannot scroll.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.Extentions;
using Meldabex.Core.ViewModels.Media;
using Meldabex.Core.ViewModels.TabBar.Items;
using Meldabex.Droid.Phone.Base.Controls.SlidingTabs;
using Meldabex.Droid.Phone.Base.Fragments;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Droid.Phone.Views.TabBar;
using Meldabex.Droid.Phone.Views.ViewHolders.Media;
using Meldabex.Droid.Phone.Views.ViewHolders.Match;

namespace Meldabex.Droid.Phone.Views.Media;

public class MediaFragment : LoaderFragment<MediaViewModel>, ITabFragment
{
    private SlidingTabsView contentSlidingTabsView;
    private MediaSlidingTabsViewAdapter tabsAdapter;
        
    public MediaFragment() : base(Resource.Layout.media_fragment, Resource.Drawable.transfermarkt_play_icon)
    {
        StatusBarType = StatusBarType.White;
    }

    public TabType TabType => TabType.Media;
    
    public void ScrollToTop()
    {
        // FindViewHolderForAdapterPosition gives null when the selected page has no laid-out
        // holder, so the pattern test fails and the else branch refreshes the whole adapter
        // instead.
        if(contentSlidingTabsView.ContentRecyclerView.FindViewHolderForAdapterPosition(contentSlidingTabsView.SelectedIndex) is IScrollableViewHolder scrollableViewHolder)
            scrollableViewHolder.ScrollToUp();
        else
            contentSlidingTabsView.SourceAdapter.NotifyDataSetChanged();
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
    {
        var view = base.OnCreateView(inflater, container, savedInstanceState);
        
        InitializeControls(view);
        // Bind has to run after InitializeControls, because both binding targets are null until
        // InitializeControls assigns them.
        Bind();

        return view;
    }

    private void InitializeControls(View view)
    {
        contentSlidingTabsView = view.FindViewById<SlidingTabsView>(Resource.Id.content_sliding_tabs_view);
        // The adapter is created with the fragment's own binding context, so the pages can bind
        // against the same view model.
        contentSlidingTabsView.SourceAdapter = tabsAdapter = new MediaSlidingTabsViewAdapter((IMvxAndroidBindingContext)BindingContext);
        contentSlidingTabsView.SelectedIndexChanged += ContentSlidingTabsView_SelectedIndexChanged;
    }
    
    private void ContentSlidingTabsView_SelectedIndexChanged(object sender, System.EventArgs e)
    { 
        // Only holders that implement IVisibleViewHolder are refreshed. Any other holder, or a
        // missing one, is left alone.
        if (contentSlidingTabsView.ContentRecyclerView.FindViewHolderForAdapterPosition(contentSlidingTabsView.SelectedIndex) is IVisibleViewHolder visibleViewHolder)
            visibleViewHolder.Update();
    }
    
    void Bind()
    {
        using MvxFluentBindingDescriptionSet<CommonFragment<MediaViewModel>, MediaViewModel> set = CreateBindingSet();
        
        set.Bind(tabsAdapter).For(v => v.ItemsSource).To(vm => vm.Tabs);
        // The selected tab and the view model's SelectedIndex stay linked through this binding.
        set.Bind(contentSlidingTabsView).For(v => v.SelectedIndex).To(vm => vm.SelectedIndex);
    }
}
