using System;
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
        /// The comments of one content item live on comments/{type}/{contentId}, oldest first. Loading,
        /// posting and voting all go to that path, and nothing is cached, so a posted comment or a
        /// vote shows in the next load.
        /// </summary>
        public class CommentsService : BaseService, ICommentsService
        {
            #region -- Private helpers --
    
            private const string COMMENTS_URL = "comments";
    
            #endregion
    
            #region -- Public constructors --
    
            public CommentsService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
                apiCache)
            {
            }
    
            #endregion
    
            #region -- ICommentsService implementation --
    
            /// <summary>
            /// The page starts right after the comment lastCommentID; a null, empty or unknown id
            /// starts from the first comment. For example lastCommentID "10" with count 5 gives the
            /// five comments that follow "10".
            /// </summary>
            public async Task<List<CommentModel>> LoadComments(string id, CommentContentType type, string lastCommentID,
                int count, CancellationToken cancellationToken)
            {
                var comments = await Get<List<CommentModel>>(CommentsUrl(type, id), cancellationToken: cancellationToken);
    
                var start = string.IsNullOrEmpty(lastCommentID)
                    ? 0
                    : comments.FindIndex(comment => comment.Id == lastCommentID) + 1;
    
                return comments.Skip(start).Take(count).ToList();
            }
    
            /// <summary>
            /// The body has the fields of a comment as LoadComments reads it. It carries no id, so
            /// the server gives the new comment one.
            /// </summary>
            public async Task SendComment(CommentPostModel message, CancellationToken cancellationToken)
            {
                await Post(CommentsUrl(message.ContentType, message.ContentId),
                    ToStringContent(new
                    {
                        contentId = message.ContentId,
                        contentType = message.ContentType,
                        text = message.Text,
                        rating = 0,
                        publicationDate = DateTimeOffset.Now
                    }),
                    cancellationToken: cancellationToken);
            }
    
            /// <summary>
            /// An up vote adds one to the comment's rating and a down vote takes one away. The new
            /// rating is written back to the comment, and the answer carries it.
            /// </summary>
            public async Task<CommentVoteResultModel> Vote(CommentVoteModel model, CancellationToken cancellationToken)
            {
                var url = $"{CommentsUrl(model.ContentType, model.ContentId)}?id={model.CommentId}";
                var comment = await Get<CommentModel>(url, cancellationToken: cancellationToken);
                var rating = comment.Rating + (model.VoteType == CommentVoteType.Up ? 1 : -1);
    
                return await Put<CommentVoteResultModel>(url, ToStringContent(new { rating = rating }),
                    cancellationToken);
            }
    
            /// <summary>
            /// News, Photo and Video each have their own path segment, so equal ids of different
            /// kinds of content do not share comments.
            /// </summary>
            private static string CommentsUrl(CommentContentType type, string contentId)
            {
                var kind = type switch
                {
                    CommentContentType.Photo => "photo",
                    CommentContentType.Video => "video",
                    _ => "news"
                };
                return $"{ApiSettings.HostWithVersion("v2")}{COMMENTS_URL}/{kind}/{contentId}";
            }
    
            #endregion
        }
}
