/*
 * Declares tournament tables for a team and season: the tournament list, one tournament's content,
 * and its matches grid.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.API.Services.Implementation;

namespace Meldabex.API.Services
{
    public interface ITablesService
    {
        Task<List<Tournament>> LoadTournaments(string teamId, string seasonId, CancellationToken cancellationToken);
        /// <summary>
        /// The content and grid loads take no cancellation token, unlike LoadTournaments.
        /// </summary>
        Task<List<TournamentContent>> LoadTournamentContent(string teamId, string seasonId, string id);
        Task<List<MatchesGridGroup>> LoadMatchesGrid(string teamId, string seasonId, string tournamentId);
    }
}
