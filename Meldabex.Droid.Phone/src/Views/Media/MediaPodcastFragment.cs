/*
 * Shows one podcast: its image, title and episode count, a list of episode rows, and a top bar
 * with a back action, all bound to the view model. The top bar and its title fade in as the
 * content scrolls, because the scroll listener calls UpdateUI, which maps the scroll offset to
 * alpha. OnCreateView finds the controls, then binds them, then sets the first alpha, and each
 * step needs the one before it.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using MvvmCross.Platforms.Android.Binding;
using Meldabex.Core.ViewModels.Media.Items.Podcasts;
using Meldabex.Core.ViewModels.Media.Items.Podcasts.Items;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Base.Controls.BindableLinearLayout;
using Meldabex.Droid.Phone.Base.Controls.GlideLoader;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Views.ViewHolders.Media.Podcasts;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.Media
{
    public class MediaPodcastFragment : MeldabexCommonFragment<MediaPodcastViewModel>
    {
        /// <summary>
        /// Height of 56 dp converted to pixels. It is the scroll distance over which the top bar
        /// goes from transparent to opaque.
        /// </summary>
        private readonly int HeightNavigationBar = SystemExtentionMethods.DpToPx(56);


        private NestedScrollView contentScrollView;
        private GlideImageView podcastImageView;
        private TextView titlePodcastTextView;
        private TextView countEpisodesTextView;
        private BindableLinearLayout episodesLinearLayout;

        private View topBarView;
        private TextView topBarViewTitleTextView;
        private View backView;

        public MediaPodcastFragment() : base(2131493247)
        {
            StatusBarType = Enums.StatusBarType.White;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            InitializeControls(view);
            Bind();
            // Sets the starting alpha before any scroll; at offset 0 this is 0, so the bar begins
            // hidden.
            UpdateUI();
            return view;
        }

        private void InitializeControls(View view)
        {
            contentScrollView = view.FindViewById<NestedScrollView>(2131296516);
            podcastImageView = view.FindViewById<GlideImageView>(2131296616);
            titlePodcastTextView = view.FindViewById<TextView>(2131297309);
            countEpisodesTextView = view.FindViewById<TextView>(2131296524);
            episodesLinearLayout = view.FindViewById<BindableLinearLayout>(2131296617);


            topBarView = view.FindViewById<View>(2131297326);
            backView = view.FindViewById<View>(2131296392);
            topBarViewTitleTextView = view.FindViewById<TextView>(2131297327);

            // Episode rows share this fragment's binding context, and each EpisodeItemViewModel is
            // shown with the episode view holder and its layout.
            episodesLinearLayout.Adapter = new BindableLinearLayoutAdapter(view.Context, (MvvmCross.Platforms.Android.Binding.BindingContext.IMvxAndroidBindingContext)BindingContext);
            episodesLinearLayout.ItemTemplateSelector = new TemplateSelector()
                .AddElement<EpisodeItemViewModel, MediaPodcastEpisodeItemViewHolder>(2131493044);

            // Each scroll change re-runs UpdateUI, so the bar's fade follows the content position.
            contentScrollView.SetOnScrollChangeListener(new OnScrollChangeListener(UpdateUI));
            podcastImageView.SetRoundedCorners(12.DpToPx());
        }

        private void Bind()
        {
            // Disposing the set at the end of the method applies all the bindings declared on it.
            using var set = CreateBindingSet();
            set.Bind(podcastImageView)
                .For(v => v.ImageUrl)
                .To(vm => vm.Podcast.IconBase64);

            set.Bind(titlePodcastTextView)
                .For(v => v.Text)
                .To(vm => vm.Podcast.Title);

            set.Bind(countEpisodesTextView)
                .For(v => v.Text)
                .To(vm => vm.Podcast.EpisodesCount);

            set.Bind(backView)
                .For(v => v.BindClick())
                .To(vm => vm.CloseCommand);

            set.Bind(topBarViewTitleTextView)
                .For(v => v.Text)
                .To(vm => vm.Podcast.Title);

            set.Bind(episodesLinearLayout)
                .For(v => v.ItemsSource)
                .To(vm => vm.Episodes);
        }

        private void UpdateUI()
        {
            // Adding and then subtracting the bar height leaves alpha equal to ScrollY divided by
            // the bar height, with a negative scroll clamped to 0. With a 168 px bar, ScrollY 84
            // gives 0.5 and ScrollY 0 gives 0. Past 168 px the value goes above 1 and is not
            // capped here.
            float pos = (float)contentScrollView.ScrollY + HeightNavigationBar;
            if (pos < HeightNavigationBar)
            {
                pos = HeightNavigationBar;
            }

            var alpha = (pos - HeightNavigationBar) / HeightNavigationBar;

            topBarViewTitleTextView.Alpha = topBarView.Alpha = alpha;
        }
    }
}
