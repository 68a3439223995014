/*
 * Supplies the sliding-tabs control with its view holders for the media section's three tab view
 * models: news, MeldabexTv and podcasts. All three share one header holder and layout, while each
 * content page has a holder and layout of its own. Both selectors are built once in the
 * constructor and returned by the overrides.
 */
using AndroidX.RecyclerView.Widget;
using Meldabex.Core.ViewModels.Media.Items;
using Meldabex.Core.ViewModels.Media.Items.Podcasts;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Base.Controls.SlidingTabs;
using Meldabex.Droid.Phone.Views.ViewHolders.Media;

namespace Meldabex.Droid.Phone.Views.Media
{
    public class MediaSlidingTabsViewAdapter : BaseSlidingTabsViewAdapter
    {
        private readonly TemplateSelector headerTemplateSelector;
        private readonly TemplateSelector contentTemplateSelector;

        public MediaSlidingTabsViewAdapter(MvvmCross.Platforms.Android.Binding.BindingContext.IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
            headerTemplateSelector = new TemplateSelector()
                .AddElement<MediaNewsTabViewModel, MediaHeaderTabViewHolder>(2131493042)
                .AddElement<MediaMeldabexTvTabViewModel, MediaHeaderTabViewHolder>(2131493042)
                .AddElement<MediaPodcastsTabViewModel, MediaHeaderTabViewHolder>(2131493042);

            // A new tab type needs an entry here and in the header selector so both its header and
            // its content can be shown.
            contentTemplateSelector = new TemplateSelector()
                .AddElement<MediaNewsTabViewModel, MediaNewsTabViewHolder>(2131493053)
                .AddElement<MediaMeldabexTvTabViewModel, MediaMeldabexTvTabViewHolder>(2131493055)
                .AddElement<MediaPodcastsTabViewModel, MediaPodcastsTabViewHolder>(2131493054);
        }

        public override TemplateSelector HeaderRecyclerViewTemplateSelector => headerTemplateSelector;
        public override TemplateSelector ContentRecyclerViewTemplateSelector => contentTemplateSelector;
    }
}
