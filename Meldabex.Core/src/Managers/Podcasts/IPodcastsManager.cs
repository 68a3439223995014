/*
 * Async contract for podcast data: categories, the podcasts of a category, new episodes, a
 * podcast's episodes, and a single podcast or episode. It also keeps a selected list that can be
 * added to, removed from, checked and loaded. Every call takes a cancellation token. Each change
 * to the selected list is announced through the event, with the id and whether it was added or
 * removed.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models.Podcasts;

namespace Meldabex.Core.Managers.Podcasts
{
    public interface IPodcastsManager
    {
        event UpdateSelectedEpisodesEventHandler UpdateSelectedEpisodesEvent;

        [System.Obsolete]
        Task<List<CategoryPodcast>> LoadPodcastCategoriesAsync(CancellationToken cancellationToken);
        Task<List<Podcast>> LoadPodcastsAsync(string categoryId, CancellationToken cancellationToken);
        Task<List<Episode>> LoadNewEpisodesAsync(CancellationToken cancellationToken);
        Task<List<Episode>> LoadEpisodesAsync(int podcastId, CancellationToken cancellationToken);
        Task<Podcast> LoadPodcastAsync(int id, CancellationToken cancellationToken);
        Task<Episode> LoadEpisodeAsync(int episodeId, CancellationToken cancellationToken);
        Task AddToSelectedListAsync(int id, CancellationToken cancellationToken);
        Task RemoveFromSelectedListAsync(int id, CancellationToken cancellationToken);
        Task<bool> CheckIfEpisodeInSelectedListAsync(int id, CancellationToken cancellationToken);
        Task<List<Episode>> LoadSelectedEpisodesAsync(CancellationToken cancellationToken);
    }

    public enum TypeUpdateSelectedEpisodes
    {
        Add,
        Remove
    }

    public delegate void UpdateSelectedEpisodesEventHandler(int id, TypeUpdateSelectedEpisodes typeUpdate);
}
