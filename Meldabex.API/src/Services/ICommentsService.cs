/*
 * Declares loading, posting and voting on comments for a content item, each operation asynchronous
 * and cancellable.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface ICommentsService
    {
        /// <summary>
        /// Pages by a last-seen comment ID and a count rather than by offset.
        /// </summary>
        Task<List<CommentModel>> LoadComments(string id, CommentContentType type, string lastCommentID, int count, System.Threading.CancellationToken cancellationToken);
        Task SendComment(CommentPostModel message, System.Threading.CancellationToken cancellationToken);
        Task<CommentVoteResultModel> Vote(CommentVoteModel model, System.Threading.CancellationToken cancellationToken);
    }
}
