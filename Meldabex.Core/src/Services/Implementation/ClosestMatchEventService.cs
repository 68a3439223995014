/*
 * Loads a match's events, drops penalty-out events, and sets the icon of some events to a team
 * logo. It then wraps each remaining event in an EventItemViewModel, along with whether our team
 * plays at home. The icon is written onto the event objects inside the loop, so the later Select
 * sees the changed icons.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.ViewModels.Matches.Match.Sections.Info.Items;

namespace Meldabex.Core.Services.Implementation
{
	public class ClosestMatchEventService : IClosestMatchEventService
	{
		private readonly IMatchesService _matchesService;

		public ClosestMatchEventService(IMatchesService matchesService)
		{
			_matchesService = matchesService;
		}

		public async Task<IEnumerable<EventItemViewModel>> LoadEvents(Match match)
		{
			var closestMatchEvents = (await _matchesService.LoadMatchCenterEvents(match.Id, CancellationToken.None))
				.Where(item => item.EventType != EventType.PenaltyOut);

			foreach (var matchEvent in closestMatchEvents)
			{
				// Icons are set only when this helper returns false, which is for cards,
				// substitutions, and goals or penalty kicks by the other team. For example, an
				// opponent goal with our team at home gets the road team's logo.
				if (!IsNeedChangeSetTeamIcon(matchEvent))
				{
					if (matchEvent.IsOurTeam)
						matchEvent.Icon = match.HomeTeam.IsOurTeam
							? match.HomeTeam.Logo
							: match.OnTheRoadTeam.Logo;
					else
						matchEvent.Icon = !match.HomeTeam.IsOurTeam
							? match.HomeTeam.Logo
							: match.OnTheRoadTeam.Logo;
				}
			}

			return closestMatchEvents.Select(entity =>
				new EventItemViewModel(entity, match.IsOurTeamHomeMatch));
		}

		private static bool IsNeedChangeSetTeamIcon(MatchEvent matchEvent) => !IsCardEvent(matchEvent)
			&& !IsReplacementEvent(matchEvent)
				&& !IsForeignGoalEvent(matchEvent);

		private static bool IsCardEvent(MatchEvent matchEvent) => matchEvent.EventType == EventType.YellowCard
			|| matchEvent.EventType == EventType.RedCard
				|| matchEvent.EventType == EventType.SecondYellowCard;

		private static bool IsReplacementEvent(MatchEvent matchEvent) => matchEvent.EventType == EventType.Substitution;

		private static bool IsForeignGoalEvent(MatchEvent matchEvent) => (
			matchEvent.EventType == EventType.Goal
				|| matchEvent.EventType == EventType.PenaltyKick)
					&& !matchEvent.IsOurTeam;
	}
}
