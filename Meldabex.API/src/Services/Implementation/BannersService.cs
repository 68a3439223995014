/*
 * Fetches the main-screen banner list as a single GET on the API's v2 host, handing the request,
 * caching and deserialising to BaseService.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
    public class BannersService : BaseService, IBannersService
    {
        #region -- Private helpers --

        /// <summary>
        /// Appended directly to the versioned host with no separator added, so the host string
        /// supplies any slash between them.
        /// </summary>
        private const string MAIN_BANNERS_URL = "banners/main";

        #endregion

        #region -- Public constructors --

        /// <summary>
        /// Holds no state of its own; both dependencies go straight to BaseService.
        /// </summary>
        public BannersService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
            apiCache)
        {
        }

        #endregion

        #region -- IBannersService implementation --

        /// <summary>
        /// The launch screen loads the banners ahead of the main screen, which then reads them from
        /// the cache (10 minutes).
        /// </summary>
        public async Task<List<Banner>> LoadMainBanners(CancellationToken cancellationToken)
        {
            // The 600 passed here is the cache lifetime behind the ten minutes noted above.
            return await Get<List<Banner>>(ApiSettings.HostWithVersion("v2") + MAIN_BANNERS_URL,
                null, cancellationToken, true, 600);
        }

        #endregion
    }
}
