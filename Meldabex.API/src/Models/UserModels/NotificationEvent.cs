using System.Collections.Generic;

namespace Meldabex.API.Models
{
    /// <summary>
    /// A kind of push notification the user can switch. When Variants is set, the event is on
    /// through the one enabled variant.
    /// </summary>
    public class NotificationEvent
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool? Enabled { get; set; }

        public List<NotificationEventVariant> Variants { get; set; }
    }
}
