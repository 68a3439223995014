using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
    /// <summary>
    /// Club pages change rarely, so everything here is cached for an hour. The managers list has
    /// a path of its own, since club/managers?id= is one manager (TeamsService.LoadManagerInfo).
    /// </summary>
    public class ClubService : BaseService, IClubService
    {
        #region -- Private helpers --

        private const string HISTORY_CATEGORIES_URL = "club/history";
        private const string HISTORY_CONTENT_URL = "club/history/content";
        private const string MANAGERS_URL = "club/managers/list";

        #endregion

        #region -- Public constructors --

        public ClubService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
            apiCache)
        {
        }

        #endregion

        #region -- IClubService implementation --

        public async Task<List<Category>> LoadHistoryCategories(CancellationToken cancellationToken)
        {
            return await Get<List<Category>>(ApiSettings.HostWithVersion("v2") + HISTORY_CATEGORIES_URL,
                null, cancellationToken, true, 3600);
        }

        /// <summary>
        /// The page of one history category, picked by the category's id.
        /// </summary>
        public async Task<HtmlContent> LoadHistoryInfo(string categoryId, CancellationToken cancellationToken)
        {
            return await Get<HtmlContent>($"{ApiSettings.HostWithVersion("v2")}{HISTORY_CONTENT_URL}?id={categoryId}",
                null, cancellationToken, true, 3600);
        }

        public async Task<List<TeamGroup>> LoadManagers(CancellationToken cancellationToken)
        {
            return await Get<List<TeamGroup>>(ApiSettings.HostWithVersion("v2") + MANAGERS_URL,
                null, cancellationToken, true, 3600);
        }

        #endregion
    }
}
