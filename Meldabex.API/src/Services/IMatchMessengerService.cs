/*
 * Declares reading and posting messages in a match's messenger, all asynchronous and cancellable.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface IMatchMessengerService
    {
		Task<List<MessengerMessage>> LoadMatchMessages(string matchId, string lastCommentID, int count, System.Threading.CancellationToken cancellationToken);
		/// <summary>
		/// Unlike LoadMatchMessages, this takes no count, so the size of the result is left to the
		/// implementation.
		/// </summary>
		Task<List<MessengerMessage>> LoadNewMatchMessages(string matchId, string lastCommentID, System.Threading.CancellationToken cancellationToken);
		Task<MessengerMessage> SendMatchMessages(MessengerPostMessage message, System.Threading.CancellationToken cancellationToken);
    }
}
