/*
 * Declares notification listing in active and archive pages, details, an unread count, marking as
 * read, and loading and saving a list of local notification events.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.API.Models.Notifications;

namespace Meldabex.API.Services
{
    public interface INotificationsService
    {
        Task<List<Notification>> LoadActiveNotifications(int offset, int count, CancellationToken cancellationToken);
        Task<List<Notification>> LoadArchiveNotifications(int offset, int count, CancellationToken cancellationToken);
        Task<Notification> LoadNotificationDetails(string notificationId, CancellationToken cancellationToken);
        [System.Obsolete ("Хост https://oauth.club.example/api/v2/ больше недоступен")]
        Task NotificationHasBeenRead(string notificationId);
        Task<int> GetUnreadNotificationsCount(CancellationToken cancellationToken);
        Task<List<LocalNotificationEventModel>> LoadLocalNotificationEvents(CancellationToken cancellationToken);
        /// <summary>
        /// Takes the whole event list in one call, in the same model type that
        /// LoadLocalNotificationEvents returns.
        /// </summary>
        Task UpdateLocalNotificationEvents(List<LocalNotificationEventModel> events, CancellationToken cancellationToken);
    }
}
