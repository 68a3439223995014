/*
 * Decides which of three row designs each match event gets, and gives the layout and view-holder
 * type for each design. GetItemViewType turns an event view model into one of three static ids.
 * The list then passes that same id to GetItemLayoutId and GetItemViewHolderType, so all three
 * methods must recognise exactly the same set of ids.
 */
using System;
using Meldabex.Core.Extentions;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Adapters.ViewHolders.Event;

namespace Meldabex.Droid.Phone.Views.Matches.Match
{
	public class EventsTemplateSelector : TemplateSelector
	{
        /// <summary>
        /// Each id is the hash of the text "EventItemViewModel." followed by the holder type's full
        /// name; the three texts differ, and the ids are only ever compared with one another here.
        /// </summary>
        private static readonly int MatchEventViewHolderId = $"{nameof(EventItemViewModel)}.{typeof(MatchEventViewHolder)}".GetHashCode();
		private static readonly int TeamEventViewHolderId = $"{nameof(EventItemViewModel)}.{typeof(TeamEventViewHolder)}".GetHashCode();
        private static readonly int MeldabexGoalEventViewHolderId = $"{nameof(EventItemViewModel)}.{typeof(MeldabexGoalEventViewHolder)}".GetHashCode();

        public override int GetItemLayoutId(int fromViewType)
		{
			if(fromViewType == MatchEventViewHolderId)
				return Resource.Layout.item_event_match;
			if(fromViewType == TeamEventViewHolderId)
				return Resource.Layout.item_event_goal;
			if (fromViewType == MeldabexGoalEventViewHolderId)
				return Resource.Layout.item_event_meldabex_goal;

			// Reached by any view type that GetItemViewType never returns.
			throw new ArgumentOutOfRangeException($"{nameof(ViewTypeIdToResourceIdMappings)} doesn't contain key {fromViewType}");
		}

		public override int GetItemViewType(object forItemObject)
		{
            var viewModel = forItemObject as EventItemViewModel;
            // This check runs first, so our team's scoring events (goal, Himself, penalty,
            // shootout penalty) get the highlighted holder before the Regulation or match-event
            // rules are tried.
            if (viewModel.IsOurTeam && (viewModel.EventType == EventType.Goal || 
                viewModel.EventType == EventType.Himself || 
                viewModel.EventType == EventType.Penalty ||
                viewModel.EventType == EventType.PenaltyShootout))
            {
                return MeldabexGoalEventViewHolderId;
            }
            // End-of-match events skip IsOurTeam and decide the highlight from the final score in
            // GetEndOfMatchViewId.
            if (viewModel.EventType == EventType.Regulation)
			{
				return GetEndOfMatchViewId(viewModel);
			}
            // Any other match-wide event uses the match row; everything else falls through to the
            // plain team row.
            if (viewModel.EventType.IsMatchEvent())
			{
				return MatchEventViewHolderId;
			}
			
			return TeamEventViewHolderId;
		}

		public override Type GetItemViewHolderType(int fromViewType)
		{
            if (fromViewType == MatchEventViewHolderId)
				return typeof(MatchEventViewHolder);
			if (fromViewType == TeamEventViewHolderId)
				return typeof(TeamEventViewHolder);
            if (fromViewType == MeldabexGoalEventViewHolderId)
                return typeof(MeldabexGoalEventViewHolder);

            throw new ArgumentOutOfRangeException($"{nameof(ViewTypeIdToViewHolderTypeMappings)} doesn't contain key {fromViewType}");
		}

		/// <summary>
		/// Для события "Конец матча" по какой то причине спрятано свойство IsOurTeam
		/// Поэтому там иные способы выиграть/проиграть смотрим результат
		/// </summary>
		/// <returns>Id layout'а для события</returns>
		private static int GetEndOfMatchViewId(EventItemViewModel viewModel)
		{
			// Highlighted only on a strict win for the side we are on. Home at 2:1 gives the
			// Meldabex holder, 1:1 gives the team holder; away at 1:2 is highlighted, 2:2 is not.
			if (viewModel.IsHomeTeam)
			{
				return viewModel.HomeTeamScore <= viewModel.OnTheRoadTeamScore ? TeamEventViewHolderId : MeldabexGoalEventViewHolderId;
			}
			else
			{
				return viewModel.HomeTeamScore >= viewModel.OnTheRoadTeamScore ? TeamEventViewHolderId : MeldabexGoalEventViewHolderId;
			}
		}
	}
}
