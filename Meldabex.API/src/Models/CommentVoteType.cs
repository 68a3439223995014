/*
 * Vote direction on a comment: Down is 0 and Up is 1.
 */
namespace Meldabex.API.Models
{
    public enum CommentVoteType
    {
        Down,
        Up
    }
}
