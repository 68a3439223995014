/*
 * An immutable list item that pairs a player event type with a count and the event's icon as a
 * base64 string, all set at construction.
 */
using Meldabex.API.Models;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Composition
{
    public class TeamPlayerEventsGroupViewModel : BaseItemViewModel
    {
        public TeamPlayerEventsGroupViewModel(EventType eventType, string iconBase64, int count)
        {
            EventType = eventType;
            Count = count;
            IconBase64 = iconBase64;
        }

        public EventType EventType { get; }
        public int Count { get; }
        public string IconBase64 { get; }
    }
}
