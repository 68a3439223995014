/*
 * Declares user account operations: loading the user in two model versions, public profiles,
 * activity pages, notification events, password and photo changes, visited matches, card, orders
 * and ticket status.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.API.Models.Orders;
using Meldabex.API.Models.UserModels;

namespace Meldabex.API.Services
{
    public interface IUserService
    {
        Task<User> LoadUser(CancellationToken cancellationToken);
        
        /// <summary>
        /// Marked obsolete with no message, so any use draws a warning.
        /// </summary>
        [System.Obsolete]
        Task UpdateUser(User user, CancellationToken cancellationToken);
        
        Task<PublicProfile> LoadPublicProfile(string id, CancellationToken cancellationToken);
        Task<List<UserActivity>> LoadUserActivity(int offset, int count, CancellationToken cancellationToken);
        Task<List<NotificationEvent>> LoadNotificationEvents(CancellationToken cancellationToken);
        Task UpdateNotificationEvents(List<NotificationEvent> events, CancellationToken cancellationToken);
        Task ChangePassword(string oldPassword, string newPassword, CancellationToken cancellationToken);
        /// <summary>
        /// Takes the photo as a raw byte array.
        /// </summary>
        Task ChangePhoto(byte[] photoFile, CancellationToken cancellationToken);
        Task<List<Match>> LoadLastVisitedMatches(string profileId);
        Task<UserCardModel> GetCard(CancellationToken cancellationToken);
        
        [System.Obsolete ("Хост https://oauth.club.example/api/v2/ больше недоступен")]
		Task<TicketsOrdersModel> GetMergedOrders(CancellationTokenSource cancellationTokenSource);
        
        /// <summary>
        /// Takes no cancellation token.
        /// </summary>
        Task<UserTicketsInfo> GetUserHasTickets();
        Task<UserV2> LoadUserV2(CancellationToken token);
    }
}
