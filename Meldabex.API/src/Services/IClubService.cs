/*
 * Loads club history categories and, by a category's id, that category's HTML, plus managers as
 * TeamGroup lists; each call can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface IClubService
    {
        Task<List<Category>> LoadHistoryCategories(CancellationToken cancellationToken);

        Task<HtmlContent> LoadHistoryInfo(string categoryId, CancellationToken cancellationToken);

        Task<List<TeamGroup>> LoadManagers(CancellationToken cancellationToken);
    }
}
