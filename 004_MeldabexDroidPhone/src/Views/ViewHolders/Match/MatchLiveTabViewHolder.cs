using System;
using Android.Views;
using Android.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Main.Frames.Tables;
using Meldabex.Core.ViewModels.Matches.Match.Items;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.News;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Adapters.ViewHolders;
using Meldabex.Droid.Phone.Converters;
using Meldabex.Droid.Phone.Views.Matches.Match;
using Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match
{
    /// <summary>
    /// Content of the Live tab: the tab's blocks (news, text commentary, line-ups, standings,
    /// statistics, banners) in one list; a tap on a row goes to the tab's SelectionChangedCommand.
    /// </summary>
    public class MatchLiveTabViewHolder : CardViewHolder<MatchLiveTabViewModel>, IMatchBottomTab
    {
        private MvxRecyclerView contentRecyclerView;
        private TextView noInformationTextView;

        public MatchLiveTabViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        public Func<bool> CanScroll { get; set; }

        protected override void DoInit(View view)
        {
            base.DoInit(view);

            contentRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.contentRecyclerView);
            noInformationTextView = view.FindViewById<TextView>(Resource.Id.noInformationTextView);

            contentRecyclerView.Adapter = new RecycleViewBindableAdapter((IMvxAndroidBindingContext)BindingContext);
            contentRecyclerView.ItemTemplateSelector = new LiveTabTemplateSelector();
        }

        protected override void BindData()
        {
            using var set = CreateBindingSet();

            set.Bind(contentRecyclerView).For(v => v.ItemsSource).To(vm => vm.Items);
            set.Bind(contentRecyclerView).For(v => v.ItemClick).To(vm => vm.SelectionChangedCommand);
            // The "no information" text shows while the tab has no blocks.
            set.Bind(noInformationTextView).For(v => v.BindVisible()).To(vm => vm.IsAvailableItems).WithConversion<InvertedBoolValueConverter>();
        }

        public void ScrollToTop()
        {
            contentRecyclerView.ScrollToPosition(0);
        }

        /// <summary>
        /// One row kind per block type; commentary events get the social post, break or captain
        /// row by their event type, and the plain event row otherwise.
        /// </summary>
        private class LiveTabTemplateSelector : TemplateSelector
        {
            private readonly int socialNetworkEventViewType;
            private readonly int timeoutEventViewType;
            private readonly int captainEventViewType;

            public LiveTabTemplateSelector()
            {
                AddElement<NewsItemViewModel, LiveTab.NewsItemViewHolder>(Resource.Layout.item_news_live_tab)
                    .AddElement<CompositionTeamsSectionViewModel, CompositionTeamsSectionViewHolder>(Resource.Layout.item_composition_teams_section)
                    .AddElement<TableTeamGroupItemVm, StandingsLiveTabItemViewHolder>(Resource.Layout.item_standings_live_tab)
                    .AddElement<StatisticSectionViewModel, LiveStatisticsSectionItemViewHolder>(Resource.Layout.item_statistics_section)
                    .AddElement<AFBannerFrame, AFBannerFrameItemViewHolder>(Resource.Layout.banner_frame_item);

                socialNetworkEventViewType = AddEventElement<EventSocialNetworkLiveTabItemViewHolder>(Resource.Layout.item_event_social_network_live_tab);
                timeoutEventViewType = AddEventElement<EventLiveTabTimeoutItemViewHolder>(Resource.Layout.item_event_live_tab_timeout);
                captainEventViewType = AddEventElement<EventGoalMeldabexLiveTabItemViewHolder>(Resource.Layout.item_event_goal_meldabex_live_tab);
                // Added last, so it stays the view type of events of any other kind.
                AddEventElement<EventLiveTabItemViewHolder>(Resource.Layout.item_event_live_tab);
            }

            public override int GetItemViewType(object forItemObject)
            {
                if (forItemObject is EventItemViewModel eventItem)
                {
                    switch (eventItem.EventType)
                    {
                        case EventType.VK:
                            return socialNetworkEventViewType;
                        case EventType.TimeOut:
                            return timeoutEventViewType;
                        case EventType.CaptainEvent:
                        case EventType.CaptainLossEvent:
                            return captainEventViewType;
                    }
                }

                return base.GetItemViewType(forItemObject);
            }

            private int AddEventElement<THolder>(int layoutResourceId)
            {
                AddElement<EventItemViewModel, THolder>(layoutResourceId);
                return viewModelTypeToViewTypeIdMappings[typeof(EventItemViewModel)];
            }
        }
    }
}
