/*
 * Declares news browsing: categories, paged news per category, and per-item content.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface INewsService
    {
        Task<List<Category>> LoadNewsCategories(CancellationToken cancellationToken);
        /// <summary>
        /// Count is nullable, and matchId and ignoreCache are optional after the token, so callers
        /// who want them must pass the token first or use named arguments.
        /// </summary>
        Task<List<News>> LoadNewsInCategory(string categoryId, int offset, int? count, CancellationToken cancellationToken, string matchId = null, bool ignoreCache = false);
        Task<NewsContent> LoadNewsContent(string newsId, CancellationToken cancellationToken);
        Task<NewsFullContent> LoadNewsFullContent(string newsId, CancellationToken cancellationToken);
    }
}
