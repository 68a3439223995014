namespace Meldabex.API.Models
{
    /// <summary>
    /// A vote on the comment CommentId under the content ContentId of kind ContentType.
    /// </summary>
    public class CommentVoteModel
    {
        public string ContentId { get; set; }

        public CommentContentType ContentType { get; set; }

        public string CommentId { get; set; }

        public CommentVoteType VoteType { get; set; }
    }
}
