/*
 * Names one notification event variant; Enabled is nullable, so it may hold no value.
 */
namespace Meldabex.API.Models
{
    public class NotificationEventVariant
    {
        public string Name { get; set; }

        public bool? Enabled { get; set; }
    }
}
