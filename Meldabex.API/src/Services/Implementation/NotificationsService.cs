/*
 * Reads and updates the user's notifications on the v2 host. Lists are paged by offset and count
 * and split by the read query flag. Every read goes through BaseService.Get with the caller's
 * token. Marking a notification read is a PUT with a JSON body to ApiSettings.AuthHost. Local
 * notification events are loaded with a GET and replaced by a POST of the whole list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Models.Notifications;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
        /// <summary>
        /// The user's notifications are one list: active ones are those not read yet, archived ones
        /// those already read. Nothing is cached, as all of it is the user's own data.
        /// </summary>
        public class NotificationsService : BaseService, INotificationsService
        {
            #region -- Private helpers --
    
            private const string NOTIFICATIONS_URL = "notifications";
            private const string LOCAL_NOTIFICATION_EVENTS_URL = "notifications/events";
    
            #endregion
    
            #region -- Public constructors --
    
            public NotificationsService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
                apiCache)
            {
            }
    
            #endregion
    
            #region -- INotificationsService implementation --
    
            /// <summary>
            /// read=false selects the active list; offset and count go into the query unchecked.
            /// </summary>
            public async Task<List<Notification>> LoadActiveNotifications(int offset, int count,
                CancellationToken cancellationToken)
            {
                return await Get<List<Notification>>(
                    $"{ApiSettings.HostWithVersion("v2")}{NOTIFICATIONS_URL}?read=false&offset={offset}&count={count}",
                    cancellationToken: cancellationToken);
            }
    
            /// <summary>
            /// The same call with read=true.
            /// </summary>
            public async Task<List<Notification>> LoadArchiveNotifications(int offset, int count,
                CancellationToken cancellationToken)
            {
                return await Get<List<Notification>>(
                    $"{ApiSettings.HostWithVersion("v2")}{NOTIFICATIONS_URL}?read=true&offset={offset}&count={count}",
                    cancellationToken: cancellationToken);
            }
    
            /// <summary>
            /// Details come from the list path with an id parameter rather than from a path of
            /// their own.
            /// </summary>
            public async Task<Notification> LoadNotificationDetails(string notificationId,
                CancellationToken cancellationToken)
            {
                return await Get<Notification>($"{ApiSettings.HostWithVersion("v2")}{NOTIFICATIONS_URL}?id={notificationId}",
                    cancellationToken: cancellationToken);
            }
    
            /// <summary>
            /// Marks the notification read on AuthHost, the host the interface marks as gone.
            /// </summary>
            public async Task NotificationHasBeenRead(string notificationId)
            {
                // The body serializes to {"read":true}. The answer is parsed as a Notification and
                // dropped. No token is passed, so the caller cannot cancel this call.
                await Put<Notification>($"{ApiSettings.AuthHost}{NOTIFICATIONS_URL}?id={notificationId}",
                    ToStringContent(new { read = true }));
            }
    
            /// <summary>
            /// The number of notifications not read yet.
            /// </summary>
            public async Task<int> GetUnreadNotificationsCount(CancellationToken cancellationToken)
            {
                // No offset or count is sent, so the whole unread list is fetched and counted
                // here, e.g. three entries give 3.
                var unread = await Get<List<Notification>>($"{ApiSettings.HostWithVersion("v2")}{NOTIFICATIONS_URL}?read=false",
                    cancellationToken: cancellationToken);
                return unread.Count;
            }
    
            public async Task<List<LocalNotificationEventModel>> LoadLocalNotificationEvents(
                CancellationToken cancellationToken)
            {
                // Events use the notifications path with /events appended.
                return await Get<List<LocalNotificationEventModel>>(
                    ApiSettings.HostWithVersion("v2") + LOCAL_NOTIFICATION_EVENTS_URL,
                    cancellationToken: cancellationToken);
            }
    
            /// <summary>
            /// The whole list is sent and takes the place of the stored one.
            /// </summary>
            public async Task UpdateLocalNotificationEvents(List<LocalNotificationEventModel> events,
                CancellationToken cancellationToken)
            {
                // The list is serialized as one JSON array, and the answer body is not read.
                await Post(ApiSettings.HostWithVersion("v2") + LOCAL_NOTIFICATION_EVENTS_URL, ToStringContent(events),
                    cancellationToken: cancellationToken);
            }
    
            #endregion
        }
}
