/*
 * Maps each match-event row to one of three view types and, from each type, to its layout and view
 * holder class. GetItemViewType picks the type from the event item's team flag, event kind and,
 * for an end-of-period row, the final score. GetItemLayoutId and GetItemViewHolderType then
 * resolve the same integer, so all three methods must agree on the three ids below. The
 * constructor flag changes only which holder class renders match and team rows, never the layout.
 */
using System.Linq;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Adapters.ViewHolders.Event;

namespace Meldabex.Droid.Phone.Views.Matches.Event
{
    public class EventsTemplateSelector : TemplateSelector
    {
        /// <summary>
        /// Ids are hashes of the item type name joined with a holder's full type name, computed
        /// once when the class loads; the three strings differ, and any unknown id makes the
        /// lookups below throw.
        /// </summary>
        static readonly int MatchEventViewHolderId = $"{nameof(EventItemViewModel)}.{typeof(MatchEventViewHolder)}".GetHashCode();
        static readonly int TeamEventViewHolderId = $"{nameof(EventItemViewModel)}.{typeof(TeamEventViewHolder)}".GetHashCode();
        static readonly int MeldabexGoalEventViewHolderId = $"{nameof(EventItemViewModel)}.{typeof(MeldabexGoalEventViewHolder)}".GetHashCode();

        readonly bool _isClosestMatchSlider;

        /// <summary>
        /// The closest-match slider's cards pass true: their rows use the slider's own holder types.
        /// </summary>
        public EventsTemplateSelector(bool isClosestMatchSlider = false)
        {
            _isClosestMatchSlider = isClosestMatchSlider;
        }

        /// <summary>
        /// Event kinds drawn as neutral match rows; any kind not listed here and not caught by the
        /// earlier checks falls through to a team row.
        /// </summary>
        readonly EventType[] eventsOfMatch = new[]
        {
            EventType.StartPeriod,
            EventType.OffSideYellowCard,
            EventType.OffSideDirectRedCard,
            EventType.NoNamedPlayerGoal,
            EventType.Penalty,
            EventType.YellowCard,
            EventType.DirectRedCard,
            EventType.InjuryExit,
            EventType.Exit,
        };

        public override int GetItemLayoutId(int fromViewType)
        {
            if (fromViewType == MatchEventViewHolderId)
                return Resource.Layout.MatchCardEventItemView;

            if (fromViewType == TeamEventViewHolderId)
                return Resource.Layout.TeamCardEventItemView;

            if (fromViewType == MeldabexGoalEventViewHolderId)
                return Resource.Layout.MeldabexGoalCardEventItemView;

            // Reached only for an id that GetItemViewType never returns.
            throw new System.ArgumentOutOfRangeException($"ViewTypeIdToResourceIdMappings doesn't contain key {fromViewType}");
        }

        public override int GetItemViewType(object forItemObject)
        {
            var viewModel = forItemObject as EventItemViewModel;

            // The goal check runs first, so a Penalty for our team gets the goal row even though
            // Penalty is also in eventsOfMatch; a Penalty for the other team gets the match row.
            if (viewModel.IsOurTeam && viewModel.EventType is EventType.Goal or EventType.OffSideGoal or EventType.Penalty or EventType.OwnGoal)
                return MeldabexGoalEventViewHolderId;

            // EndPeriod is not in eventsOfMatch, so without this check it would fall through to a
            // team row.
            if (viewModel.EventType == EventType.EndPeriod)
                return GetEndOfMatchViewId(viewModel);

            if (eventsOfMatch.Contains(viewModel.EventType))
                return MatchEventViewHolderId;

            return TeamEventViewHolderId;
        }

        public override System.Type GetItemViewHolderType(int fromViewType)
        {
            if (fromViewType == MatchEventViewHolderId)
                return _isClosestMatchSlider
                    ? typeof(ClosestMatchMatchEventViewHolder)
                    : typeof(MatchEventViewHolder);

            if (fromViewType == TeamEventViewHolderId)
                return _isClosestMatchSlider
                    ? typeof(ClosestMatchTeamEventViewHolder)
                    : typeof(TeamEventViewHolder);

            // The goal holder is the same for the slider and the normal list.
            if (fromViewType == MeldabexGoalEventViewHolderId)
                return typeof(MeldabexGoalEventViewHolder);

            throw new System.ArgumentOutOfRangeException($"ViewTypeIdToViewHolderTypeMappings doesn't contain key {fromViewType}");
        }

        /// <summary>
        /// Picks the goal row only when the item's side won: as home with 2-1 the home score is
        /// greater, so it returns the goal id; as the road side with 1-2 it also returns the goal
        /// id; a draw returns the team id for either side.
        /// </summary>
        static int GetEndOfMatchViewId(EventItemViewModel viewModel)
        {
            if (viewModel.IsHomeTeam)
            {
                if (viewModel.HomeTeamScore <= viewModel.OnTheRoadTeamScore)
                    return TeamEventViewHolderId;
                else
                    return MeldabexGoalEventViewHolderId;
            }
            else
            {
                if (viewModel.HomeTeamScore >= viewModel.OnTheRoadTeamScore)
                    return TeamEventViewHolderId;
                else
                    return MeldabexGoalEventViewHolderId;
            }
        }
    }
}
