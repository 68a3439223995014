using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models.Podcasts;

namespace Meldabex.API.Services
{
    /// <summary>
    /// LoadEpisodesByEpisodeIdAsync takes ids last as params, after the token, and a call with no
    /// ids passes an empty array. LoadEpisodeByIdAsync returns a list even for one id.
    /// </summary>
    public interface IPodcastsService
    {
        /// <summary>
        /// Выгружает категории подкастов
        /// </summary>
        Task<List<CategoryPodcast>> LoadPodcastCategoriesAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Выгружает подкасты по категории
        /// </summary>
        Task<List<Podcast>> LoadPodcastsAsync(string categoryId, CancellationToken cancellationToken);

        /// <summary>
        /// Выгужает список новых эпизодов
        /// </summary>
        Task<List<Episode>> LoadNewEpisodesAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Выгружает подкаст по id
        /// </summary>
        Task<Podcast> LoadPodcastAsync(int id, CancellationToken cancellationToken);

        /// <summary>
        /// Выгружает список эпизодов по id
        /// </summary>
        Task<List<Episode>> LoadEpisodesByEpisodeIdAsync(CancellationToken cancellationToken, params int[] episodeIds);

        /// <summary>
        /// Выгружает эпизод по id
        /// </summary>
        Task<List<Episode>> LoadEpisodeByIdAsync(int episodeId, CancellationToken cancellationToken);
        /// <summary>
        /// Wish list changes take an int id and return no result.
        /// </summary>
        Task AddToWishListAsync(int id, CancellationToken cancellationToken);
        Task RemoveFromWishListAsync(int id, CancellationToken cancellationToken);
        /// <summary>
        /// Takes no id and loads the selected episodes as a list.
        /// </summary>
        Task<List<Episode>> LoadSelectedEpisodesAsync(CancellationToken cancellationToken);
    }
}
