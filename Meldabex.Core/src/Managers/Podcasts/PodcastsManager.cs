/*
 * Wraps IPodcastsService for podcast, episode and category loading and for managing the
 * selected-episode list. Adding and removing raise UpdateSelectedEpisodesEvent with the episode id
 * and the kind of change, so listeners can update their views without reloading the list. Most
 * load methods return the service's task directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models.Podcasts;
using Meldabex.API.Services;

namespace Meldabex.Core.Managers.Podcasts
	{
		public class PodcastsManager : IPodcastsManager
			{
				/// <summary>
				/// Set once in the constructor and used by every method.
				/// </summary>
				private readonly IPodcastsService _podcastsService;

				public event UpdateSelectedEpisodesEventHandler UpdateSelectedEpisodesEvent;

				public PodcastsManager(IPodcastsService podcastsService)
					{
						_podcastsService = podcastsService;
					}

				/// <summary>
				/// Loads the whole podcast and returns its Episodes. A null podcast throws
				/// NullReferenceException here.
				/// </summary>
				public async Task<List<Episode>> LoadEpisodesAsync(int podcastId, CancellationToken cancellationToken)
					{
						var podcast = await _podcastsService.LoadPodcastAsync(podcastId, cancellationToken);

						return podcast.Episodes;
					}

				public Task<List<Episode>> LoadNewEpisodesAsync(CancellationToken cancellationToken)
					{
						return _podcastsService.LoadNewEpisodesAsync(cancellationToken);
					}

				public Task<List<CategoryPodcast>> LoadPodcastCategoriesAsync(CancellationToken cancellationToken)
					{
						return _podcastsService.LoadPodcastCategoriesAsync(cancellationToken);
					}

				public Task<List<Podcast>> LoadPodcastsAsync(string categoryId, CancellationToken cancellationToken)
					{
						return _podcastsService.LoadPodcastsAsync(categoryId, cancellationToken);
					}

				/// <summary>
				/// The event fires only after the service call completes, so a failed call throws
				/// before any listener is notified.
				/// </summary>
				public async Task RemoveFromSelectedListAsync(int id, CancellationToken cancellationToken)
					{
						await _podcastsService.RemoveFromWishListAsync(id, cancellationToken);

						UpdateSelectedEpisodesEvent?.Invoke(id, TypeUpdateSelectedEpisodes.Remove);
					}

				/// <summary>
				/// The same ordering applies as for removal: the service call first, then the Add
				/// notification.
				/// </summary>
				public async Task AddToSelectedListAsync(int id, CancellationToken cancellationToken)
					{
						await _podcastsService.AddToWishListAsync(id, cancellationToken);

						UpdateSelectedEpisodesEvent?.Invoke(id, TypeUpdateSelectedEpisodes.Add);
					}

				public Task<Podcast> LoadPodcastAsync(int id, CancellationToken cancellationToken)
					{
						return _podcastsService.LoadPodcastAsync(id, cancellationToken);
					}

				/// <summary>
				/// Takes the first result from the service list, or null when the list is null or
				/// empty.
				/// </summary>
				public async Task<Episode> LoadEpisodeAsync(int episodeId, CancellationToken cancellationToken)
					{
						return (await _podcastsService.LoadEpisodeByIdAsync(episodeId, cancellationToken))?.FirstOrDefault();
					}

				/// <summary>
				/// Fetches the full selected list on each call and returns false when the service
				/// returns null.
				/// </summary>
				public async Task<bool> CheckIfEpisodeInSelectedListAsync(int id, CancellationToken cancellationToken)
					{
						var episodes = await _podcastsService.LoadSelectedEpisodesAsync(cancellationToken);

						return episodes?.Any(episode => episode.Id == id) ?? false;
					}

				/// <summary>
				/// Never returns null; a null service result becomes an empty list.
				/// </summary>
				public async Task<List<Episode>> LoadSelectedEpisodesAsync(CancellationToken cancellationToken)
					{
						return await _podcastsService.LoadSelectedEpisodesAsync(cancellationToken) ?? new List<Episode>();
					}
			}
	}
