/*
 * News kinds are numbered from 0 in declared order, so Text is 0 and ExternalVideoNews is 18; the
 * aliases add no new numbers.
 */
namespace Meldabex.API.Models
{
    public enum NewsType
    {
        Text,
        Video,
        Photo,
        Audio,
        ExternalLink,
        Blog,
        Interview,
        Album,
        Match,
        Youtube,
        CompanyNews,
        ClubNews,
        Official,
        ClubManagerStatement,
        AcademyNews,
        Review,
        Analytics,
        VideoBroadcast,
        ExternalVideoNews,

        // Other names for the kinds above: one value each.
        News = Text,
        Gallery = Photo,
        /// <summary>
        /// Gallery and PhotoGalary both equal Photo, which is 2.
        /// </summary>
        PhotoGalary = Photo,
        VideoReview = Video
    }
}
