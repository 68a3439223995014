/*
 * Statistics tab holder. It only supplies the row selector; the shared base handles item binding,
 * the empty label and scrolling. Four block view models map to their rows, and rows appear in the
 * order of the tab's Items.
 */
using Android.Views;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items;
using Meldabex.Core.ViewModels.Matches.Match.Items.Statistics;
using Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab;
using Meldabex.Droid.Phone.Views.ViewHolders.Match.StatisticsTab;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match
{
    /// <summary>
    /// Content of the Statistics tab: match statistics, team form, head-to-head history and a
    /// banner, in the order the tab lists them.
    /// </summary>
    public class MatchStatisticsTabViewHolder : MatchItemsTabViewHolder<MatchStatisticsTabViewModel>
    {
        public MatchStatisticsTabViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        /// <summary>
        /// item_statistics_section is the same layout the Live tab uses, but here it is bound
        /// through StatisticsSectionItemViewHolder instead of LiveStatisticsSectionItemViewHolder.
        /// </summary>
        protected override IMvxTemplateSelector CreateItemTemplateSelector() => new TemplateSelector()
            .AddElement<StatisticSectionViewModel, StatisticsSectionItemViewHolder>(Resource.Layout.item_statistics_section)
            .AddElement<TeamFormSectionViewModel, TeamFormSectionViewHolder>(Resource.Layout.item_team_form_section)
            .AddElement<HistoryMatchesSectionViewModel, HistoryMatchesSectionViewHolder>(Resource.Layout.item_history_matches_section)
            .AddElement<AFBannerFrame, AFBannerFrameItemViewHolder>(Resource.Layout.banner_frame_item);
    }
}
