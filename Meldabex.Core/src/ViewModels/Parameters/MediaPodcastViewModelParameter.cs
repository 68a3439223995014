/*
 * Carries one podcast ID, given to the constructor and settable afterwards.
 */
namespace Meldabex.Core.ViewModels.Parameters
{
    public class MediaPodcastViewModelParameter
    {
        public MediaPodcastViewModelParameter(int podcastId)
        {
            PodcastId = podcastId;
        }

        public int PodcastId { get; set; }
    }
}
