/*
 * Classifies event types by checking membership in two fixed arrays. Every goal event is also a
 * match event, because the match list holds all five goal types plus four more. A type in neither
 * array answers false to both checks.
 */
using System.Linq;
using Meldabex.API.Models;

namespace Meldabex.Core.Extentions
{
    public static class EventTypeExtensions
    {
        static EventType[] GoalsEvents =
            new EventType[] { EventType.Goal, EventType.AssistantOfGoal, EventType.OwnGoal, EventType.PenalityGoal, EventType.TacklerOfClearInGoal };

        static EventType[] EventsOfMatch =
            new EventType[] { EventType.Goal, EventType.AssistantOfGoal, EventType.OwnGoal, EventType.PenalityGoal, EventType.TacklerOfClearInGoal, 
                EventType.PenalityDead, EventType.Foul, EventType.YellowCard, EventType.RedCard };


        public static bool IsGoalEvent(this EventType eventType)
        {
            return GoalsEvents.Contains(eventType);
        }

        public static bool IsMatchEvent(this EventType eventType)
        {
            return EventsOfMatch.Contains(eventType);
        }
    }
}
