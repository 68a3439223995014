using System;
using Android.Views;
using Android.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items;
using Meldabex.Core.ViewModels.Matches.Match.Items.Statistics;
using Meldabex.Core.ViewModels.Matches.Match.Items.Statistics.Items;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Converters;
using Meldabex.Droid.Phone.Views.Matches.Match;
using Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab;
using Meldabex.Droid.Phone.Views.ViewHolders.Match.StatisticsTab;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match
{
    /// <summary>
    /// Content of the Statistics tab: match statistics, team form, head-to-head history and a
    /// banner, in the order the tab lists them.
    /// </summary>
    public class MatchStatisticsTabViewHolder : CardViewHolder<MatchStatisticsTabViewModel>, IMatchBottomTab
    {
        private MvxRecyclerView contentRecyclerView;
        private TextView noInformationTextView;

        public MatchStatisticsTabViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        public Func<bool> CanScroll { get; set; }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            contentRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.contentRecyclerView);
            noInformationTextView = view.FindViewById<TextView>(Resource.Id.noInformationTextView);

            contentRecyclerView.Adapter = new RecycleViewBindableAdapter((IMvxAndroidBindingContext)BindingContext);
            contentRecyclerView.ItemTemplateSelector = new TemplateSelector()
                .AddElement<StatisticSectionViewModel, StatisticsSectionItemViewHolder>(Resource.Layout.item_statistics_section)
                .AddElement<TeamFormSectionViewModel, TeamFormSectionViewHolder>(Resource.Layout.item_team_form_section)
                .AddElement<HistoryMatchesSectionViewModel, HistoryMatchesSectionViewHolder>(Resource.Layout.item_history_matches_section)
                .AddElement<AFBannerFrame, AFBannerFrameItemViewHolder>(Resource.Layout.banner_frame_item);
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();

            set.Bind(contentRecyclerView).For(v => v.ItemsSource).To(vm => vm.Items);
            // The "no information" text shows while the tab has no sections.
            set.Bind(noInformationTextView).For(v => v.BindVisible()).To(vm => vm.IsAvailableItems).WithConversion<InvertedBoolValueConverter>();
        }

        public void ScrollToTop()
        {
            contentRecyclerView.ScrollToPosition(0);
        }
    }
}
