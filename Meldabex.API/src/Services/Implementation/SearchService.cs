using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
    public class SearchService : BaseService, ISearchService
    {
        #region -- Private helpers --

        private const string SEARCH_URL = "search";
        private const string SEARCH_OPTIONS_URL = "search/options";

        #endregion

        #region -- Public constructors --

        public SearchService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
            apiCache)
        {
        }

        #endregion

        #region -- ISearchService implementation --

        /// <summary>
        /// One page of results of one kind (type, a key of GetSearchOptions). The typed text is
        /// escaped; results are not cached.
        /// </summary>
        public async Task<SearchResult> GetSearchResult(string query, int offset, int count, int type,
            CancellationToken token = default)
        {
            return await Get<SearchResult>(
                $"{ApiSettings.HostWithVersion("v2")}{SEARCH_URL}?query={Uri.EscapeDataString(query ?? string.Empty)}&offset={offset}&count={count}&type={type}",
                cancellationToken: token);
        }

        /// <summary>
        /// The kinds of results, by number, with their titles; cached for an hour.
        /// </summary>
        public async Task<Dictionary<int, string>> GetSearchOptions(CancellationToken token = default)
        {
            return await Get<Dictionary<int, string>>(ApiSettings.HostWithVersion("v2") + SEARCH_OPTIONS_URL,
                null, token, true, 3600);
        }

        #endregion
    }
}
