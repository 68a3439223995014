using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
    /// <summary>
    /// A match's chat is the list at matches/{matchId}/messages, oldest first, as new messages are
    /// appended to it. The callers page it newest first with a message id as the cursor, so the
    /// chat is read whole and cut here around that message. Nothing is cached.
    /// </summary>
    public class MatchMessengerService : BaseService, IMatchMessengerService
    {
        #region -- Private helpers --

        private const string MATCHES_URL = "matches";

        private static string MessagesUrl(string matchId)
            => $"{ApiSettings.HostWithVersion("v2")}{MATCHES_URL}/{matchId}/messages";

        /// <summary>
        /// The chat of a match, newest message first.
        /// </summary>
        private async Task<List<MessengerMessage>> LoadChat(string matchId, CancellationToken cancellationToken)
        {
            var messages = await Get<List<MessengerMessage>>(MessagesUrl(matchId), cancellationToken: cancellationToken);
            messages ??= new List<MessengerMessage>();
            messages.Reverse();
            return messages;
        }

        #endregion

        #region -- Public constructors --

        public MatchMessengerService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
            apiCache)
        {
        }

        #endregion

        #region -- IMatchMessengerService implementation --

        /// <summary>
        /// Without lastCommentID, the newest count messages; with it, the count messages older than
        /// that one. An id that is not in the chat gives null.
        /// </summary>
        public async Task<List<MessengerMessage>> LoadMatchMessages(string matchId, string lastCommentID, int count,
            CancellationToken cancellationToken)
        {
            var messages = await LoadChat(matchId, cancellationToken);
            if (lastCommentID == null)
            {
                return messages.Take(count).ToList();
            }

            var index = messages.FindIndex(message => message.Id == lastCommentID);
            if (index < 0)
            {
                return null;
            }

            return messages.Skip(index + 1).Take(count).ToList();
        }

        /// <summary>
        /// Every message newer than lastCommentID, newest first. An id that is not in the chat gives
        /// null.
        /// </summary>
        public async Task<List<MessengerMessage>> LoadNewMatchMessages(string matchId, string lastCommentID,
            CancellationToken cancellationToken)
        {
            var messages = await LoadChat(matchId, cancellationToken);
            var index = messages.FindIndex(message => message.Id == lastCommentID);
            if (index < 0)
            {
                return null;
            }

            return messages.Take(index).ToList();
        }

        /// <summary>
        /// Posts to the chat the loaders read; the answer is the message as stored.
        /// </summary>
        public async Task<MessengerMessage> SendMatchMessages(MessengerPostMessage message, CancellationToken cancellationToken)
        {
            return await Post<MessengerMessage>(MessagesUrl(message.MatchId), ToStringContent(message),
                cancellationToken: cancellationToken);
        }

        #endregion
    }
}
