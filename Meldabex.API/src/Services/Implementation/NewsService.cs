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
        /// News lists are filtered by categoryId and matchId and paged by offset and count; a null
        /// filter is left out of the query, so a null category gives the news of every category.
        /// </summary>
        public class NewsService : BaseService, INewsService
        {
            #region -- Private helpers --
    
            private const string NEWS_CATEGORIES_URL = "news/categories";
            private const string NEWS_URL = "news";
            private const string NEWS_CONTENT_URL = "news/content";
            private const string NEWS_FULL_CONTENT_URL = "news/full";
    
            #endregion
    
            #region -- Public constructors --
    
            public NewsService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
                apiCache)
            {
            }
    
            #endregion
    
            #region -- INewsService implementation --
    
            public async Task<List<Category>> LoadNewsCategories(CancellationToken cancellationToken)
            {
                return await Get<List<Category>>(ApiSettings.HostWithVersion("v2") + NEWS_CATEGORIES_URL, null,
                    cancellationToken, true, 3600);
            }
    
            /// <summary>
            /// A null count leaves the page size to the server. The list is cached for 10 minutes
            /// unless ignoreCache asks for a fresh load.
            /// </summary>
            public async Task<List<News>> LoadNewsInCategory(string categoryId, int offset, int? count,
                CancellationToken cancellationToken, string matchId = null, bool ignoreCache = false)
            {
                var url = $"{ApiSettings.HostWithVersion("v2")}{NEWS_URL}?offset={offset}";
                if (count != null)
                    url += $"&count={count}";
                if (!string.IsNullOrEmpty(categoryId))
                    url += $"&categoryId={categoryId}";
                if (!string.IsNullOrEmpty(matchId))
                    url += $"&matchId={matchId}";
    
                return await Get<List<News>>(url, null, cancellationToken, !ignoreCache, 600);
            }
    
            public async Task<NewsContent> LoadNewsContent(string newsId, CancellationToken cancellationToken)
            {
                return await Get<NewsContent>($"{ApiSettings.HostWithVersion("v2")}{NEWS_CONTENT_URL}?id={newsId}",
                    null, cancellationToken, true, 600);
            }
    
            public async Task<NewsFullContent> LoadNewsFullContent(string newsId, CancellationToken cancellationToken)
            {
                return await Get<NewsFullContent>($"{ApiSettings.HostWithVersion("v2")}{NEWS_FULL_CONTENT_URL}?id={newsId}",
                    null, cancellationToken, true, 600);
            }
    
            #endregion
        }
}
