/*
 * Declares paged search with an integer type filter, and a lookup of search options as
 * integer-keyed strings.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface ISearchService
    {
        /// <summary>
        /// The default token is CancellationToken.None, which never cancels.
        /// </summary>
        Task<SearchResult> GetSearchResult(string query, int offset, int count, int type, CancellationToken token = default);

        Task<Dictionary<int, string>> GetSearchOptions(CancellationToken token = default);
    }
}
