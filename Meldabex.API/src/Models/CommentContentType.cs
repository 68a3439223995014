namespace Meldabex.API.Models
{
    /// <summary>
    /// Values are implicit, so inserting a member shifts the integer of every later one.
    /// </summary>
    public enum CommentContentType
    {
        News,
        Photo,
        Video,

        // Other names for the three kinds above: one value each.
        Text = News,
        PhotoNews = Photo,
        VideoNews = Video
    }
}
