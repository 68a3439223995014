using System.Collections.Generic;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
    public class MatchSocialsService : BaseService, IMatchSocialsService
    {
        #region -- Private helpers --

        private const string MATCHES_URL = "matches";

        #endregion

        #region -- Public constructors --

        public MatchSocialsService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
            apiCache)
        {
        }

        #endregion

        #region -- IMatchSocialsService implementation --

        /// <summary>
        /// One page of a match's feed; the feed is named by the number of its MatchSocialType
        /// (Instagram 0, Twitter 1, Swarm 2...), e.g. matches/42/socials/1?offset=0&amp;count=10.
        /// Cached for a minute.
        /// </summary>
        public async Task<List<SocialContent>> LoadSocials(string id, MatchSocialType type, int offset, int count)
        {
            return await Get<List<SocialContent>>(
                $"{ApiSettings.HostWithVersion("v2")}{MATCHES_URL}/{id}/socials/{(int)type}?offset={offset}&count={count}",
                null, null, true, 60);
        }

        #endregion
    }
}
