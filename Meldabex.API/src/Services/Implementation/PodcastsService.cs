/*
 * Wraps the podcast endpoints of the v2 host in typed Get, Post and Delete calls. Categories are
 * cached with 3600, and podcasts, new episodes and single episodes with 600. Every episode lookup
 * goes through LoadEpisode, so the batch load, the single load and the wish-list add all share the
 * same cached fetch. Adding to the wish list depends on that fetch succeeding before anything is
 * posted. Removing sends only the id.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models.Podcasts;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
        /// <summary>
        /// Podcasts and their episodes come from the content host. The wish list (selected
        /// episodes) is the user's own list: it is read, added to and removed from on one path and
        /// never cached.
        /// </summary>
        public class PodcastsService : BaseService, IPodcastsService
        {
            #region -- Private helpers --
    
            /// <summary>
            /// PODCASTS_URL serves two requests, a category filter and a lookup of one podcast,
            /// which differ only in their query key.
            /// </summary>
            private const string PODCAST_CATEGORIES_URL = "podcasts/categories";
            private const string PODCASTS_URL = "podcasts";
            private const string EPISODES_URL = "podcasts/episodes";
            private const string NEW_EPISODES_URL = "podcasts/episodes/new";
            private const string SELECTED_EPISODES_URL = "podcasts/selected";
    
            #endregion
    
            #region -- Public constructors --
    
            public PodcastsService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
                apiCache)
            {
            }
    
            #endregion
    
            #region -- IPodcastsService implementation --
    
            public async Task<List<CategoryPodcast>> LoadPodcastCategoriesAsync(CancellationToken cancellationToken)
            {
                // Passes 3600 where every other cached call in this class passes 600.
                return await Get<List<CategoryPodcast>>(ApiSettings.HostWithVersion("v2") + PODCAST_CATEGORIES_URL,
                    null, cancellationToken, true, 3600);
            }
    
            public async Task<List<Podcast>> LoadPodcastsAsync(string categoryId, CancellationToken cancellationToken)
            {
                // categoryId goes into the query exactly as given, so a null id produces
                // "categoryId=" with an empty value.
                return await Get<List<Podcast>>($"{ApiSettings.HostWithVersion("v2")}{PODCASTS_URL}?categoryId={categoryId}",
                    null, cancellationToken, true, 600);
            }
    
            public async Task<List<Episode>> LoadNewEpisodesAsync(CancellationToken cancellationToken)
            {
                return await Get<List<Episode>>(ApiSettings.HostWithVersion("v2") + NEW_EPISODES_URL,
                    null, cancellationToken, true, 600);
            }
    
            public async Task<Podcast> LoadPodcastAsync(int id, CancellationToken cancellationToken)
            {
                // Uses the same endpoint as the category list, but with an id key, and reads the
                // response as one Podcast rather than a list.
                return await Get<Podcast>($"{ApiSettings.HostWithVersion("v2")}{PODCASTS_URL}?id={id}",
                    null, cancellationToken, true, 600);
            }
    
            /// <summary>
            /// One request per id, in the order given; no ids gives an empty list.
            /// </summary>
            public async Task<List<Episode>> LoadEpisodesByEpisodeIdAsync(CancellationToken cancellationToken,
                params int[] episodeIds)
            {
                // Each await finishes before the next starts: for ids 3 and 7, the request for 7
                // is sent only after 3 has returned. If any request throws, the loop stops and the
                // episodes already loaded are dropped. Passing an explicit null array makes the
                // foreach throw.
                var episodes = new List<Episode>();
                foreach (var episodeId in episodeIds)
                {
                    episodes.Add(await LoadEpisode(episodeId, cancellationToken));
                }
                return episodes;
            }
    
            public async Task<List<Episode>> LoadEpisodeByIdAsync(int episodeId, CancellationToken cancellationToken)
            {
                // Wraps the single episode in a one-item list so callers get the same shape as
                // from the batch load.
                return new List<Episode> { await LoadEpisode(episodeId, cancellationToken) };
            }
    
            /// <summary>
            /// The episode is posted whole to the list that LoadSelectedEpisodesAsync reads, so the
            /// list can show it with its title and podcast.
            /// </summary>
            public async Task AddToWishListAsync(int id, CancellationToken cancellationToken)
            {
                // The episode comes through LoadEpisode, so a copy taken from its cache can be the
                // one that is posted; if this load throws, nothing is posted.
                var episode = await LoadEpisode(id, cancellationToken);
                // Set before serializing so the posted body carries the flag.
                episode.IsInSelectedList = true;
    
                // The response of the post is not read, so success shows only as the absence of an
                // exception.
                await Post(ApiSettings.HostWithVersion("v2") + SELECTED_EPISODES_URL, ToStringContent(episode),
                    cancellationToken: cancellationToken);
            }
    
            public async Task RemoveFromWishListAsync(int id, CancellationToken cancellationToken)
            {
                // Only the id travels, in the query string; the Episode type argument is given but
                // the result is discarded.
                await Delete<Episode>($"{ApiSettings.HostWithVersion("v2")}{SELECTED_EPISODES_URL}?id={id}",
                    cancellationToken);
            }
    
            public async Task<List<Episode>> LoadSelectedEpisodesAsync(CancellationToken cancellationToken)
            {
                // No caching arguments, so an add or remove just made shows up on the next read.
                return await Get<List<Episode>>(ApiSettings.HostWithVersion("v2") + SELECTED_EPISODES_URL,
                    cancellationToken: cancellationToken);
            }
    
            /// <summary>
            /// The one place that fetches a single episode, with the 600 caching arguments every
            /// episode lookup here relies on.
            /// </summary>
            private async Task<Episode> LoadEpisode(int episodeId, CancellationToken cancellationToken)
            {
                return await Get<Episode>($"{ApiSettings.HostWithVersion("v2")}{EPISODES_URL}?id={episodeId}",
                    null, cancellationToken, true, 600);
            }
    
            #endregion
        }
}
