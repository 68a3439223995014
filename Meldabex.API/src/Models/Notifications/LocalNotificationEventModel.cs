/*
 * Plain record of a notification event's id, name and enabled flag.
 */
namespace Meldabex.API.Models.Notifications
{
    public class LocalNotificationEventModel
    {
        public string? Id { get; set; }

        public string? Name { get; set; }

        public bool Enabled { get; set; }
    }
}
