/*
 * Carries one episode ID, given to the constructor and settable afterwards.
 */
namespace Meldabex.Core.ViewModels.Parameters
{
    public class MediaEpisodeViewModelParameter
    {
        public MediaEpisodeViewModelParameter(int episodeId)
        {
            EpisodeId = episodeId;
        }

        public int EpisodeId { get; set; }
    }
}
