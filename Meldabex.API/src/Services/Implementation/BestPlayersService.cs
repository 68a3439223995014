/*
 * Loads a championship's best players for one season from the v2 host, through BaseService.Get
 * with caching on.
 */
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
    public class BestPlayersService : BaseService, IBestPlayersService
    {
        #region -- Private helpers --

        private const string BEST_PLAYERS_URL = "best_players";

        #endregion

        #region -- Public constructors --

        public BestPlayersService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
            apiCache)
        {
        }

        #endregion

        #region -- IBestPlayersService implementation --

        /// <summary>
        /// The championship is picked by id within the season. Cached for 10 minutes.
        /// </summary>
        public async Task<ChampionshipBestPlayers> LoadByChampionship(string championshipId, string seasonId,
            CancellationToken cancellationToken = default)
        {
            // The cache key is this full url, so each championship and season pair has its own
            // entry. The ids go into the query as given, and the plain token passes as the
            // nullable parameter.
            return await Get<ChampionshipBestPlayers>(
                $"{ApiSettings.HostWithVersion("v2")}{BEST_PLAYERS_URL}?id={championshipId}&seasonId={seasonId}",
                null, cancellationToken, true, 600);
        }

        #endregion
    }
}
