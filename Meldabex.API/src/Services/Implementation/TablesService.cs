using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
    /// <summary>
    /// Every request names the team and season as teamId and seasonId; a tournament's content and
    /// grid sit under tables/tournaments/{tournamentId}/.
    /// </summary>
    public class TablesService : BaseService, ITablesService
    {
        #region -- Private helpers --

        private const string TOURNAMENTS_URL = "tables/tournaments";

        #endregion

        #region -- Public constructors --

        public TablesService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
            apiCache)
        {
        }

        #endregion

        #region -- ITablesService implementation --

        /// <summary>
        /// The tournaments of a team's season, cached for an hour.
        /// </summary>
        public async Task<List<Tournament>> LoadTournaments(string teamId, string seasonId, CancellationToken cancellationToken)
        {
            return await Get<List<Tournament>>(
                $"{ApiSettings.HostWithVersion("v2")}{TOURNAMENTS_URL}?teamId={teamId}&seasonId={seasonId}",
                null, cancellationToken, true, 3600);
        }

        /// <summary>
        /// The stages of one tournament (tables and tours); they change after each match day, so
        /// they are cached for 10 minutes.
        /// </summary>
        public async Task<List<TournamentContent>> LoadTournamentContent(string teamId, string seasonId, string id)
        {
            return await Get<List<TournamentContent>>(
                $"{ApiSettings.HostWithVersion("v2")}{TOURNAMENTS_URL}/{id}/content?teamId={teamId}&seasonId={seasonId}",
                null, null, true, 600);
        }

        public async Task<List<MatchesGridGroup>> LoadMatchesGrid(string teamId, string seasonId, string tournamentId)
        {
            return await Get<List<MatchesGridGroup>>(
                $"{ApiSettings.HostWithVersion("v2")}{TOURNAMENTS_URL}/{tournamentId}/grid?teamId={teamId}&seasonId={seasonId}",
                null, null, true, 600);
        }

        #endregion
    }
}
