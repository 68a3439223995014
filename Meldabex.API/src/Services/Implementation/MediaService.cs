/*
 * Loads photo and video news from the v2 host through BaseService.Get, always with caching on. The
 * photo and video methods mirror each other and differ only in their path constants and result
 * types. Category lists are kept for 3600 seconds and everything else for 600. The cache key is
 * the whole url, so each page, category and news id is cached as its own entry. Lists build their
 * paging query with CategoryQuery, while content loads pass the news id as an id parameter.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
        /// <summary>
        /// Photo and video news sit side by side under media/photo and media/video: categories,
        /// lists by categoryId with offset and count, and content and full content by id.
        /// </summary>
        public class MediaService : BaseService, IMediaService
        {
            #region -- Private helpers --
    
            /// <summary>
            /// Paths appended to the v2 host with no separator. The list methods use the bare media
            /// paths and add a query.
            /// </summary>
            private const string PHOTO_CATEGORIES_URL = "media/photo/categories";
            private const string PHOTO_NEWS_URL = "media/photo";
            private const string PHOTO_CONTENT_URL = "media/photo/content";
            private const string PHOTO_FULL_CONTENT_URL = "media/photo/full";
            private const string VIDEO_CATEGORIES_URL = "media/video/categories";
            private const string VIDEO_NEWS_URL = "media/video";
            private const string VIDEO_CONTENT_URL = "media/video/content";
            private const string VIDEO_FULL_CONTENT_URL = "media/video/full";
    
            #endregion
    
            #region -- Public constructors --
    
            public MediaService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
                apiCache)
            {
            }
    
            #endregion
    
            #region -- IMediaService implementation --
    
            /// <summary>
            /// Categories are the longest-lived entries here, cached for an hour.
            /// </summary>
            public async Task<List<Category>> LoadPhotoNewsCategories(CancellationToken token)
            {
                return await Get<List<Category>>(ApiSettings.HostWithVersion("v2") + PHOTO_CATEGORIES_URL, null,
                    token, true, 3600);
            }
    
            public async Task<List<Category>> LoadVideoNewsCategories(CancellationToken token)
            {
                return await Get<List<Category>>(ApiSettings.HostWithVersion("v2") + VIDEO_CATEGORIES_URL, null,
                    token, true, 3600);
            }
    
            /// <summary>
            /// offset and count pass through unchecked. Asking for the next page changes the url,
            /// so it misses the cache the first time.
            /// </summary>
            public async Task<List<PhotoNews>> LoadPhotoNewsInCategory(string categoryId, int offset, int count,
                CancellationToken token)
            {
                return await Get<List<PhotoNews>>(
                    ApiSettings.HostWithVersion("v2") + PHOTO_NEWS_URL + CategoryQuery(categoryId, offset, count),
                    null, token, true, 600);
            }
    
            /// <summary>
            /// The newsId goes into the query as given. The content and full-content loads for one
            /// id are cached apart, as their paths differ.
            /// </summary>
            public async Task<PhotoNewsContent> LoadPhotoNewsContent(string newsId, CancellationToken cancellationToken)
            {
                return await Get<PhotoNewsContent>($"{ApiSettings.HostWithVersion("v2")}{PHOTO_CONTENT_URL}?id={newsId}",
                    null, cancellationToken, true, 600);
            }
    
            public async Task<PhotoNewsFullContent> LoadPhotoNewsFullContent(string newsId,
                CancellationToken cancellationToken)
            {
                return await Get<PhotoNewsFullContent>(
                    $"{ApiSettings.HostWithVersion("v2")}{PHOTO_FULL_CONTENT_URL}?id={newsId}",
                    null, cancellationToken, true, 600);
            }
    
            /// <summary>
            /// Same paging and caching as the photo lists, under the video path.
            /// </summary>
            public async Task<List<VideoNews>> LoadVideoNewsInCategory(string categoryId, int offset, int count,
                CancellationToken token)
            {
                return await Get<List<VideoNews>>(
                    ApiSettings.HostWithVersion("v2") + VIDEO_NEWS_URL + CategoryQuery(categoryId, offset, count),
                    null, token, true, 600);
            }
    
            public async Task<VideoNewsContent> LoadVideoNewsContent(string newsId, CancellationToken cancellationToken)
            {
                return await Get<VideoNewsContent>($"{ApiSettings.HostWithVersion("v2")}{VIDEO_CONTENT_URL}?id={newsId}",
                    null, cancellationToken, true, 600);
            }
    
            /// <summary>
            /// Mirrors LoadPhotoNewsFullContent for video.
            /// </summary>
            public async Task<VideoNewsFullContent> LoadVideoNewsFullContent(string newsId,
                CancellationToken cancellationToken)
            {
                return await Get<VideoNewsFullContent>(
                    $"{ApiSettings.HostWithVersion("v2")}{VIDEO_FULL_CONTENT_URL}?id={newsId}",
                    null, cancellationToken, true, 600);
            }
    
            /// <summary>
            /// A null or empty category is left out, which asks for every category.
            /// </summary>
            private static string CategoryQuery(string categoryId, int offset, int count)
            {
                // E.g. categoryId "7" with offset 20 and count 10 gives
                // ?offset=20&count=10&categoryId=7; with no category the query stops at count=10.
                var query = $"?offset={offset}&count={count}";
                if (!string.IsNullOrEmpty(categoryId))
                    query += $"&categoryId={categoryId}";
                return query;
            }
    
            #endregion
        }
}
