namespace Meldabex.API.Models
{
    /// <summary>
    /// The comment's rating after the vote.
    /// </summary>
    public class CommentVoteResultModel
    {
        public double Rating { get; set; }
    }
}
