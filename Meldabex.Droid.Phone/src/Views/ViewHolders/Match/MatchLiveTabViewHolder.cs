/*
 * Live tab holder. It supplies the shared tab base with a selector that maps each block view model
 * to its row, and adds a binding that sends row taps to SelectionChangedCommand. The selector
 * registers four event rows under EventItemViewModel. AddEventElement reads back the view type id
 * held for that type right after each registration, and the first three ids are kept in fields.
 * GetItemViewType returns one of those three for social, timeout and captain events; every other
 * item goes to the base lookup, which holds the last registration.
 */
using Android.Views;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Main.Frames.Tables;
using Meldabex.Core.ViewModels.Matches.Match.Items;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.News;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Views.ViewHolders.Match.LiveTab;

namespace Meldabex.Droid.Phone.Views.ViewHolders.Match
{
    /// <summary>
    /// Content of the Live tab: the tab's blocks (news, text commentary, line-ups, standings,
    /// statistics, banners) in one list; a tap on a row goes to the tab's SelectionChangedCommand.
    /// </summary>
    public class MatchLiveTabViewHolder : MatchItemsTabViewHolder<MatchLiveTabViewModel>
    {
        public MatchLiveTabViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
        }

        protected override IMvxTemplateSelector CreateItemTemplateSelector() => new LiveTabTemplateSelector();

        protected override void BindData()
        {
            base.BindData();

            using var set = CreateBindingSet();

            // A second set, made after base.BindData, so items and the empty label are already
            // bound when taps are added.
            set.Bind(ContentRecyclerView).For(v => v.ItemClick).To(vm => vm.SelectionChangedCommand);
        }

        /// <summary>
        /// One row kind per block type; commentary events get the social post, break or captain
        /// row by their event type, and the plain event row otherwise.
        /// </summary>
        private class LiveTabTemplateSelector : TemplateSelector
        {
            /// <summary>
            /// View type ids captured in the constructor, each read right after its own
            /// registration.
            /// </summary>
            private readonly int socialNetworkEventViewType;
            private readonly int timeoutEventViewType;
            private readonly int captainEventViewType;

            public LiveTabTemplateSelector()
            {
                // AddElement returns the selector, so these registrations chain on this instance.
                AddElement<NewsItemViewModel, LiveTab.NewsItemViewHolder>(Resource.Layout.item_news_live_tab)
                    .AddElement<CompositionTeamsSectionViewModel, CompositionTeamsSectionViewHolder>(Resource.Layout.item_composition_teams_section)
                    .AddElement<TableTeamGroupItemVm, StandingsLiveTabItemViewHolder>(Resource.Layout.item_standings_live_tab)
                    .AddElement<StatisticSectionViewModel, LiveStatisticsSectionItemViewHolder>(Resource.Layout.item_statistics_section)
                    .AddElement<AFBannerFrame, AFBannerFrameItemViewHolder>(Resource.Layout.banner_frame_item);

                // The order matters: each id must be read before the next event registration
                // changes the EventItemViewModel mapping.
                socialNetworkEventViewType = AddEventElement<EventSocialNetworkLiveTabItemViewHolder>(Resource.Layout.item_event_social_network_live_tab);
                timeoutEventViewType = AddEventElement<EventLiveTabTimeoutItemViewHolder>(Resource.Layout.item_event_live_tab_timeout);
                captainEventViewType = AddEventElement<EventGoalMeldabexLiveTabItemViewHolder>(Resource.Layout.item_event_goal_meldabex_live_tab);
                // Added last, so it stays the view type of events of any other kind.
                AddEventElement<EventLiveTabItemViewHolder>(Resource.Layout.item_event_live_tab);
            }

            public override int GetItemViewType(object forItemObject)
            {
                // Items that are not events skip the switch and go straight to the base lookup.
                if (forItemObject is EventItemViewModel eventItem)
                {
                    switch (eventItem.EventType)
                    {
                        case EventType.VK:
                            return socialNetworkEventViewType;
                        case EventType.TimeOut:
                            return timeoutEventViewType;
                        // Both captain event types share one row.
                        case EventType.CaptainEvent:
                        case EventType.CaptainLossEvent:
                            return captainEventViewType;
                    }
                }

                // Reached by every item that is not an event and by events of any other EventType,
                // which then get the plain event row.
                return base.GetItemViewType(forItemObject);
            }

            private int AddEventElement<THolder>(int layoutResourceId)
            {
                AddElement<EventItemViewModel, THolder>(layoutResourceId);
                // Reads the base class's mapping for EventItemViewModel, which the AddElement call
                // just above has set.
                return viewModelTypeToViewTypeIdMappings[typeof(EventItemViewModel)];
            }
        }
    }
}
