/*
 * Pairs a podcast category id with a title, with no behaviour.
 */
namespace Meldabex.API.Models.Podcasts
{
    public class CategoryPodcast
    {
        public string? CategoryId { get; set; }

        public string? Title { get; set; }
    }
}
