/*
 * Holds the id, title, text, reference string and event id of one local notification, with no
 * behaviour.
 */
namespace Meldabex.API.Models.Notifications
{
    public sealed class LocalNotificationModel
    {
        public string? Id { get; set; }

        public string? Title { get; set; }

        public string? Text { get; set; }

        public string? Ref { get; set; }

        public string? EventId { get; set; }
    }
}
