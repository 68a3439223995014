/*
 * Shows one podcast episode's details and fades its top bar in as the user scrolls. OnCreateView
 * runs three steps in a fixed order. InitializeControls finds the views, gives both bindable lists
 * their adapters and template selectors, and hooks the scroll listener. Bind then ties the views
 * to MediaEpisodeViewModel, and UpdateUI sets the top bar's starting alpha. After that, every
 * scroll of the content calls UpdateUI again, so the fields filled in InitializeControls are
 * shared state that later calls depend on.
 */
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Media.Items.Podcasts;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Base.Fragments;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Droid.Phone.Views.ViewHolders.Media.Podcasts;

namespace Meldabex.Droid.Phone.Views.Media;

/// <summary>
/// The base class receives the layout resource, and the fields below are only set once
/// base.OnCreateView has inflated that layout, so nothing may touch them earlier.
/// </summary>
public class MediaEpisodeFragment : MeldabexCommonFragment<MediaEpisodeViewModel>
{
    /// <summary>
    /// Background of the bar over the content; UpdateUI sets its alpha together with the title's.
    /// </summary>
    private View topBarView;
    private View backView;
    private TextView topBarViewTitleTextView;
    private NestedScrollView contentScrollView;
    private GlideImageView episodeImageView;
    private TextView timeTextView;
    private TextView dateTextView;
    private TextView titlePodcastTextView;
    private TextView titleEpisodeTextView;
    private TextView descriptionTextView;
    
    /// <summary>
    /// Filled from vm.Actions, with one MediaPodcastButtonItemVieHolder per item through its
    /// template selector.
    /// </summary>
    private BindableLinearLayout buttonsLinearLayout;
    
    private TextView titleTimelineTextView;
    /// <summary>
    /// Filled from vm.TimeLineItems; the visibility of titleTimelineTextView above it is bound
    /// separately to IsEmptyTimeLine.
    /// </summary>
    private BindableLinearLayout timelineLinearLayout;
    
    private TextView allEpisodesTextView;
    /// <summary>
    /// Loads whatever vm.Episode.PlayerLink holds through its WebUrl binding.
    /// </summary>
    private MvxWebView webView;

    /// <summary>
    /// This is 56dp converted to pixels once, at construction. It is both the scroll distance over
    /// which the top bar fades in and the offset in UpdateUI.
    /// </summary>
    private readonly int HeightNavigationBar = SystemExtentionMethods.DpToPx(56);
    
    public MediaEpisodeFragment() : base(Resource.Layout.media_episode_fragment)
    {
        StatusBarType = StatusBarType.White;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
    {
        // Controls are looked up before Bind because the bindings target these fields. UpdateUI
        // then sets the starting alpha before the first scroll event.
        var view = base.OnCreateView(inflater, container, savedInstanceState);
        
        InitializeControls(view);
        Bind();
        UpdateUI();

        return view;
    }
    
    private void InitializeControls(View view)
    {
        topBarView = view.FindViewById<View>(Resource.Id.top_bar_view);
        backView = view.FindViewById<View>(Resource.Id.back_view);
        topBarViewTitleTextView = view.FindViewById<TextView>(Resource.Id.top_bar_title_text_view);
        contentScrollView = view.FindViewById<NestedScrollView>(Resource.Id.content_scroll_view);
        episodeImageView = view.FindViewById<GlideImageView>(Resource.Id.episode_image);
        timeTextView = view.FindViewById<TextView>(Resource.Id.time_text_view);
        dateTextView = view.FindViewById<TextView>(Resource.Id.date_text_view);
        titlePodcastTextView = view.FindViewById<TextView>(Resource.Id.title_podcast_text_view);
        titleEpisodeTextView = view.FindViewById<TextView>(Resource.Id.title_text_view);
        descriptionTextView = view.FindViewById<TextView>(Resource.Id.description_text_view);
        
        buttonsLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.buttons_linear_layout);
        
        titleTimelineTextView = view.FindViewById<TextView>(Resource.Id.title_timeline_text_view);
        timelineLinearLayout = view.FindViewById<BindableLinearLayout>(Resource.Id.timeline_linear_layout);
        
        allEpisodesTextView = view.FindViewById<TextView>(Resource.Id.all_episodes_text_view);
        webView = view.FindViewById<MvxWebView>(Resource.Id.web_view);
        
        // Each layout gets its adapter and template selector before Bind sets ItemsSource, so
        // items are inflated with the right view holder.
        buttonsLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, (IMvxAndroidBindingContext)BindingContext);
        buttonsLinearLayout.ItemTemplateSelector = new TemplateSelector()
           .AddElement<MediaPodcastButtonItemViewModel, MediaPodcastButtonItemVieHolder>(Resource.Layout.media_podcast_button_item_view_holder);
        
        timelineLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, (IMvxAndroidBindingContext)BindingContext);
        timelineLinearLayout.ItemTemplateSelector = new TemplateSelector()
           .AddElement<EpisodeTimeLineItemViewModel, EpisodeTimeLineItemViewHolder>(Resource.Layout.media_podcast_timeline_item_view_holder);

        // The top bar's fade is recomputed on every scroll of the content.
        contentScrollView.SetOnScrollChangeListener(new OnScrollChangeListener(UpdateUI));

        // Radii are given in dp and converted to pixels, so the corners scale with screen density:
        // 8dp on the image, 2dp on the content container.
        episodeImageView.SetRoundedCorners(SystemExtentionMethods.DpToPx(8));
        view.FindViewById<View>(Resource.Id.content_container).SetRoundedCorners(SystemExtentionMethods.DpToPx(2));

        // These two labels are fixed text set in code, not bound, so they never change with the
        // view model.
        titleTimelineTextView.Text = "Таймлайн";
        allEpisodesTextView.Text = "ВСЕ ЭПИЗОДЫ";
    }
    
    /// <summary>
    /// The using declaration disposes the set when the method ends, and MvvmCross applies every
    /// binding described in it at that point. Nothing is bound until Bind returns.
    /// </summary>
    void Bind()
    {
        using MvxFluentBindingDescriptionSet<CommonFragment<MediaEpisodeViewModel>, MediaEpisodeViewModel> set = CreateBindingSet();
        
        // Taps on the back view and on the all-episodes label go to view-model commands rather
        // than to handlers in this fragment.
        set.Bind(backView).For(v => v.BindClick()).To(vm => vm.CloseCommand);
        // Episode.Title feeds both the fading top-bar title and the main title below, so the two
        // always show the same text.
        set.Bind(topBarViewTitleTextView).For(v => v.Text).To(vm => vm.Episode.Title);

        set.Bind(episodeImageView).For(v => v.ImageUrl).To(vm => vm.Episode.IconBase64);
        set.Bind(timeTextView).For(v => v.Text).To(vm => vm.Episode.Duration);
        set.Bind(dateTextView).For(v => v.Text).To(vm => vm.Episode.Date);
        set.Bind(titlePodcastTextView).For(v => v.Text).To(vm => vm.Episode.PodcastTitle);
        set.Bind(titleEpisodeTextView).For(v => v.Text).To(vm => vm.Episode.Title);
        set.Bind(descriptionTextView).For(v => v.Text).To(vm => vm.Episode.Description);
        
        set.Bind(allEpisodesTextView).For(v => v.BindClick()).To(vm => vm.ShowAllEpisodesCommand);
        set.Bind(buttonsLinearLayout).For(v => v.ItemsSource).To(vm => vm.Actions);
        // Items reach the timeline only through this binding, which relies on the adapter and
        // selector already set in InitializeControls.
        set.Bind(timelineLinearLayout).For(v => v.ItemsSource).To(vm => vm.TimeLineItems);
        set.Bind(titleTimelineTextView).For(v => v.BindVisible()).To(vm => vm.IsEmptyTimeLine).WithConversion<MvvmCross.Plugin.Visibility.MvxVisibilityValueConverter>();
        
        set.Bind(webView).For(v => v.WebUrl).To(vm => vm.Episode.PlayerLink);
    }
    
    /// <summary>
    /// Runs once from OnCreateView to set the bar's starting state, and again from the scroll
    /// listener on every scroll.
    /// </summary>
    private void UpdateUI()
    {
        // Adding and then subtracting the bar height reduces the result to alpha = ScrollY /
        // height, with negative ScrollY clamped to 0. For example, with a 168px bar, ScrollY 0
        // gives 0, 84 gives 0.5, and 168 gives 1.
        float scroll = contentScrollView.ScrollY + HeightNavigationBar;

        // Overscroll can make ScrollY negative; this floor keeps the alpha from dropping below 0
        // in that case.
        if (scroll < HeightNavigationBar)
            scroll = HeightNavigationBar;
            
        float alpha = (scroll - HeightNavigationBar) / HeightNavigationBar;
        
        // The title and the bar background fade together.
        topBarViewTitleTextView.Alpha = topBarView.Alpha = alpha;
    }
}
