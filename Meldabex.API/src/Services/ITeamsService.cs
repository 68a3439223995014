/*
 * Declares team, roster and person queries: players and coaches per team or match, voting for
 * players, seasons, statistics, profiles, news and media per person. Most methods take no
 * cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface ITeamsService
    {
        /// <summary>
        /// When called with two strings, this overload binds with cacheDuration defaulting to
        /// TeamCacheDuration.Long; a one-string call such as LoadTeamPlayers("x") binds instead to
        /// the teamId-only overload below.
        /// </summary>
        Task<List<TeamGroup>> LoadTeamPlayers(string matchId, string teamId, TeamCacheDuration cacheDuration = TeamCacheDuration.Long);
        Task<CachedModel<List<TeamGroup>>> LoadTeamPlayersWithCacheCheck(string matchId, string teamId, TeamCacheDuration cacheDuration);
        Task<List<TeamPlayer>> LoadPlayersForVoting(string matchId);
        Task SendVotingResults(string matchId, IEnumerable<Answer> answers);
        Task<TeamPlayer> LoadBestPlayer(string matchId);
        Task<List<Category>> LoadTeamCategories(CancellationToken token);
        Task<List<TeamGroup>> LoadTeamPlayers(string teamId);
        Task<List<TeamGroup>> LoadTeamCoaches(string teamId);
        Task<List<Category>> LoadPlayerSeasons(string teamId, string playerId);
        /// <summary>
        /// Returns statistics grouped under string keys, each with a list of parameters.
        /// </summary>
        Task<Dictionary<string, List<PersonStatsParameter>>> LoadPlayerStatistics(string seasonId, string playerId);
        Task<TeamPersonInfo> LoadPlayerInfo(string id);
        Task<TeamPersonInfo> LoadCoachInfo(string id);
        Task<List<News>> LoadPlayerNews(string personId, int offset, int count);
        Task<List<Category>> LoadTeamSeasons(string teamId, CancellationToken cancellationToken);
        Task<TeamPersonInfo> LoadManagerInfo(string id);

        /// <summary>
        /// The media and player lookups take an ID plus a PersonType and, unlike most members here,
        /// a cancellation token.
        /// </summary>
        Task<List<MediaPhoto>> GetPersonPhotos(string id, PersonType personType, CancellationToken cancellationToken);
        Task<List<MediaVideo>> GetPersonVideos(string id, PersonType personType, CancellationToken cancellationToken);
        Task<TeamPlayer> LoadPlayer(string personId, PersonType personType, CancellationToken cancellationToken);
    }
}
