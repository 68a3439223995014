/*
 * Loads whether the club card entry is available from the v2 host, cached through BaseService.Get.
 */
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
    public class MenuService : BaseService, IMenuService
    {
        #region -- Private helpers --

        private const string CLUB_CARD_URL = "menu/clubcard";

        #endregion

        #region -- Public constructors --

        public MenuService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
            apiCache)
        {
        }

        #endregion

        #region -- IMenuService implementation --

        /// <summary>
        /// Whether the menu offers the club card, cached for 10 minutes.
        /// </summary>
        public async Task<ClubCard> GetClubCardAvailability()
        {
            // The arguments after the url mean no tuning, no token, caching on and 600 seconds.
            // The url carries nothing per call, so one stored answer serves every call until it
            // expires.
            return await Get<ClubCard>(ApiSettings.HostWithVersion("v2") + CLUB_CARD_URL, null, null, true, 600);
        }

        #endregion
    }
}
