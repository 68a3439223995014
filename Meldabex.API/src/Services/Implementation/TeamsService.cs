/*
 * Wraps the team-related HTTP endpoints, each as one call to the inherited Get, GetWithCacheCheck
 * or Post: squads and coaches, player and coach profiles, seasons, statistics, news, media and
 * best-player voting. Most methods read ApiSettings.UseDebugUrl on every call and build one of two
 * URLs for the same request. One is a query-string form on ApiSettings.Host with an action
 * parameter, and the other is a path form under ApiSettings.HostWithVersion("v2"). The person
 * media calls and LoadPlayer have only the versioned form. Nothing is stored between calls here;
 * the connection and cache objects go straight to BaseService.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Newtonsoft.Json;
using Meldabex.API.Constants;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
        /// <summary>
        /// Holds no fields of its own besides the path constants; everything else comes from
        /// BaseService.
        /// </summary>
        public class TeamsService : BaseService, ITeamsService
        {
            #region -- Private helpers --
    
            /// <summary>
            /// Path segment used by both URL forms of LoadPlayerNews: it is the action value in
            /// debug mode and the path under v2 otherwise.
            /// </summary>
            private const string NEWS_URL = "news";
            private const string TEAM_SEASONS_URL = "team/seasons";
            /// <summary>
            /// Base paths for GetPersonPhotos and GetPersonVideos; the query parameter name that
            /// follows them comes from GetIdForPersonType.
            /// </summary>
            private const string PERSON_PHOTOS_URL = "media/photo/person";
            private const string PERSON_VIDEOS_URL = "media/video/person";
    
            #endregion
    
            #region -- Public constructors --
    
            /// <summary>
            /// Passes both dependencies to BaseService unchanged; this class adds no setup of its
            /// own.
            /// </summary>
            public TeamsService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
                apiCache)
            {
            }
    
            #endregion
    
            #region -- ITeamsService implementation --
    
            /// <summary>
            /// Loads one team's squad for one match as grouped players. cacheDuration is turned
            /// into the last Get argument with ToSeconds, the slot that other methods here fill
            /// with a fixed 3600, and it defaults to TeamCacheDuration.Long. Both URL forms carry
            /// iconset=newmobile.
            /// </summary>
            public async Task<List<TeamGroup>> LoadTeamPlayers(
                string matchId,
                string teamId,
                TeamCacheDuration cacheDuration = TeamCacheDuration.Long)
            {
                // The setting is read on each call, so changing it switches the endpoint for the
                // next request without recreating the service.
                if (ApiSettings.UseDebugUrl)
                {
                    return await Get<List<TeamGroup>>(
                        $"{ApiSettings.Host}?action=team&matchId={matchId}&teamId={teamId}&iconset=newmobile",
                        null, null, true, cacheDuration.ToSeconds());
                }
    
                return await Get<List<TeamGroup>>(
                        $"{ApiSettings.HostWithVersion("v2")}teams?matchId={matchId}&teamId={teamId}&iconset=newmobile",
                        null, null, true, cacheDuration.ToSeconds());
            }
    
            /// <summary>
            /// Uses the same two URLs and arguments as the match overload of LoadTeamPlayers, but
            /// goes through GetWithCacheCheck, which returns the list wrapped in a CachedModel.
            /// cacheDuration has no default here, so the caller must pick one.
            /// </summary>
            public async Task<CachedModel<List<TeamGroup>>> LoadTeamPlayersWithCacheCheck(
                string matchId,
                string teamId,
                TeamCacheDuration cacheDuration)
            {
                if (ApiSettings.UseDebugUrl)
                {
                    return await GetWithCacheCheck<List<TeamGroup>>(
                        $"{ApiSettings.Host}?action=team&matchId={matchId}&teamId={teamId}&iconset=newmobile",
                        null, null, true, cacheDuration.ToSeconds());
                }
    
                return await GetWithCacheCheck<List<TeamGroup>>(
                        $"{ApiSettings.HostWithVersion("v2")}teams?matchId={matchId}&teamId={teamId}&iconset=newmobile",
                        null, null, true, cacheDuration.ToSeconds());
            }
    
            /// <summary>
            /// Fetches the candidates for a match's best-player vote; SendVotingResults posts the
            /// chosen answers back for the same matchId.
            /// </summary>
            public async Task<List<TeamPlayer>> LoadPlayersForVoting(string matchId)
            {
                if (ApiSettings.UseDebugUrl)
                {
                    return await Get<List<TeamPlayer>>(ApiSettings.Host + "?action=team_best&id=" + matchId,
                        null, null, true, 3600);
                }
                else
                {
                    return await Get<List<TeamPlayer>>(
                            ApiSettings.HostWithVersion("v2") + "teams/best?id=" + matchId,
                            null, null, true, 3600);
                }
            }
    
            /// <summary>
            /// Not async: it returns the Post task directly, so errors show up only when the caller
            /// awaits it. The body is an anonymous object with matchId and answers, passed through
            /// ToStringContent.
            /// </summary>
            public Task SendVotingResults(string matchId, IEnumerable<Answer> answers)
            {
                if (ApiSettings.UseDebugUrl)
                {
                    return Post(ApiSettings.Host + "?action=vote_team_best",
                        ToStringContent(new {matchId = matchId, answers = answers}));
                }
                else
                {
                    return Post(ApiSettings.HostWithVersion("v2") + "teams/vote",
                        ToStringContent(new {matchId = matchId, answers = answers}));
                }
            }
    
            /// <summary>
            /// Возвращает объект лучшего игрока выбранного матча
            /// </summary>
            public async Task<TeamPlayer> LoadBestPlayer(string matchId)
            {
                // Takes the same match id as the voting list, but returns a single TeamPlayer
                // instead of a list.
                if (ApiSettings.UseDebugUrl)
                {
                    return await Get<TeamPlayer>(ApiSettings.Host + "?action=team_best_player&id=" + matchId,
                        null, null, true, 3600);
                }
                else
                {
                    return await Get<TeamPlayer>(
                            ApiSettings.HostWithVersion("v2") + "teams/best_player?id=" + matchId,
                            null, null, true, 3600);
                }
            }
    
            /// <summary>
            /// The token goes in the third Get argument, where calls that take no token pass null.
            /// </summary>
            public async Task<List<Category>> LoadTeamCategories(CancellationToken token)
            {
                if (ApiSettings.UseDebugUrl)
                {
                    return await Get<List<Category>>(ApiSettings.Host + "?action=teams", null, token, true, 3600);
                }
                else
                {
                    return await Get<List<Category>>(ApiSettings.HostWithVersion("v2") + "teams/list", null, token,
                            true, 3600);
                }
            }
    
            /// <summary>
            /// Overload without a match: only teamId is sent, and no iconset parameter is added,
            /// unlike the match overload.
            /// </summary>
            public async Task<List<TeamGroup>> LoadTeamPlayers(string teamId)
            {
                if (ApiSettings.UseDebugUrl)
                {
                    return await Get<List<TeamGroup>>(ApiSettings.Host + "?action=team&teamId=" + teamId,
                        null, null, true, 3600);
                }
                else
                {
                    return await Get<List<TeamGroup>>(
                            ApiSettings.HostWithVersion("v2") + "teams?teamId=" + teamId,
                            null, null, true, 3600);
                }
            }
    
            /// <summary>
            /// Shares the team_coach action and the teams/coach path with LoadCoachInfo; the two
            /// differ in the query name (teamId here, id there) and in the result type.
            /// </summary>
            public async Task<List<TeamGroup>> LoadTeamCoaches(string teamId)
            {
                if (ApiSettings.UseDebugUrl)
                {
                    return await Get<List<TeamGroup>>(ApiSettings.Host + "?action=team_coach&teamId=" + teamId,
                        null, null, true, 3600);
                }
                else
                {
                    return await Get<List<TeamGroup>>(
                            ApiSettings.HostWithVersion("v2") + "teams/coach?teamId=" + teamId,
                            null, null, true, 3600);
                }
            }
    
            /// <summary>
            /// Seasons come back as Category items, so each has an ID, a Tab filled from the JSON
            /// Name, and a Title. This is the team season endpoint of LoadTeamSeasons with playerId
            /// added.
            /// </summary>
            public async Task<List<Category>> LoadPlayerSeasons(string teamId, string playerId)
            {
                if (ApiSettings.UseDebugUrl)
                {
                    return await Get<List<Category>>($"{ApiSettings.Host}?action=team_seasons&id={teamId}&playerId={playerId}",
                    null, null, true, 3600);
                }
                else
                {
                    return await Get<List<Category>>(
                            $"{ApiSettings.HostWithVersion("v2")}teams/seasons?id={teamId}&playerId={playerId}",
                            null, null, true, 3600);
                }
            }
    
            /// <summary>
            /// The JSON object is read as a dictionary, so each top-level key becomes one named
            /// group of stats parameters.
            /// </summary>
            public async Task<Dictionary<string, List<PersonStatsParameter>>> LoadPlayerStatistics(string seasonId, string playerId)
            {
                if (ApiSettings.UseDebugUrl)
                {
                    return await Get<Dictionary<string, List<PersonStatsParameter>>>(
                        $"{ApiSettings.Host}?action=team_statistics&playerId={playerId}&seasonId={seasonId}",
                        null, null, true, 3600);
                }
                else
                {
                    return await Get<Dictionary<string, List<PersonStatsParameter>>>(
                            $"{ApiSettings.HostWithVersion("v2")}teams/statistics?playerId={playerId}&seasonId={seasonId}",
                            null, null, true, 3600);
                }
            }
    
            /// <summary>
            /// Player, coach and manager info all return TeamPersonInfo and differ only in the
            /// endpoint; the manager endpoint sits under club rather than teams.
            /// </summary>
            public async Task<TeamPersonInfo> LoadPlayerInfo(string id)
            {
                if (ApiSettings.UseDebugUrl)
                {
                    return await Get<TeamPersonInfo>(
                        ApiSettings.Host + "?action=team_player&id=" + id, 
                        null, null, true, 3600);
                }
                else
                {
                    return await Get<TeamPersonInfo>(
                            ApiSettings.HostWithVersion("v2") + "teams/player?id=" + id,
                            null, null, true, 3600);
                }
            }
    
            public async Task<TeamPersonInfo> LoadCoachInfo(string id)
            {
                if (ApiSettings.UseDebugUrl)
                {
                    return await Get<TeamPersonInfo>(
                        ApiSettings.Host + "?action=team_coach&id=" + id, 
                        null, null, true, 3600);
                }
                else
                {
                    return await Get<TeamPersonInfo>(
                            ApiSettings.HostWithVersion("v2") + "teams/coach?id=" + id,
                            null, null, true, 3600);
                }
            }
            
            /// <summary>
            /// Paged news for one person: offset and count pass through unchanged, and id is always
            /// 0 in both forms. The last Get slot gets 600, where most team calls use 3600.
            /// </summary>
            public async Task<List<News>> LoadPlayerNews(string personId, int offset, int count)
            {
                if (ApiSettings.UseDebugUrl)
                {
                    return await Get<List<News>>($"{ApiSettings.Host}?action={NEWS_URL}&id=0&offset={offset}&count={count}&playerId={personId}",
                    null, null, true, 600);
                }
                else
                {
                    return await Get<List<News>>($"{ApiSettings.HostWithVersion("v2")}{NEWS_URL}?id=0&offset={offset}&count={count}&playerId={personId}",
                    null, null, true, 600);
                }
            }
    
            /// <summary>
            /// Team-only form of the season query that LoadPlayerSeasons extends, with the caller's
            /// token passed through.
            /// </summary>
            public async Task<List<Category>> LoadTeamSeasons(string teamId, CancellationToken cancellationToken)
            {
                if (ApiSettings.UseDebugUrl)
                {
                    return await Get<List<Category>>(ApiSettings.Host + "?action=team_seasons&id=" + teamId, null, cancellationToken, true, 3600);
                }
                else
                {
                    return await Get<List<Category>>(ApiSettings.HostWithVersion("v2") + "teams/seasons?id=" + teamId, null, cancellationToken, true, 3600);
                }
            }
    
            public async Task<TeamPersonInfo> LoadManagerInfo(string id)
            {
                if (ApiSettings.UseDebugUrl)
                {
                    return await Get<TeamPersonInfo>(
                        ApiSettings.Host + "?action=club_managers&id=" + id, 
                        null, null, true, 3600);
                }
                else
                {
                    return await Get<TeamPersonInfo>(
                            ApiSettings.HostWithVersion("v2") + "club/managers?id=" + id,
                            null, null, true, 3600);
                }
            }
    
            /// <summary>
            /// Has no debug branch and always targets the v2 host; for example, a Coach with id 7
            /// gives media/photo/person?coachId=7. Only the URL and the token are given, so Get's
            /// other parameters keep their defaults.
            /// </summary>
            public async Task<List<MediaPhoto>> GetPersonPhotos(string id, PersonType personType, CancellationToken cancellationToken)
            {
                    return await Get<List<MediaPhoto>>($"{ApiSettings.HostWithVersion("v2")}{PERSON_PHOTOS_URL}?{GetIdForPersonType(personType)}={id}",
                        cancellationToken: cancellationToken);
            }
            
            /// <summary>
            /// Builds the same URL shape as GetPersonPhotos, under the video path.
            /// </summary>
            public async Task<List<MediaVideo>> GetPersonVideos(string id, PersonType personType, CancellationToken cancellationToken)
            {
                return await Get<List<MediaVideo>>($"{ApiSettings.HostWithVersion("v2")}{PERSON_VIDEOS_URL}?{GetIdForPersonType(personType)}={id}",
                    cancellationToken: cancellationToken);
            }
            
            /// <summary>
            /// Maps the person kind to the query parameter name; any other PersonType value yields
            /// an empty string.
            /// </summary>
            private string GetIdForPersonType(PersonType personType) => personType switch
            {
                PersonType.Coach => "coachId",
                PersonType.Player => "playerId",
                PersonType.Manager => "managerId",
                _ => string.Empty
            };
            
            /// <summary>
            /// For Player the query gets player=true added; every other PersonType sends only the
            /// id. Only the URL is passed to Get.
            /// </summary>
            public async Task<TeamPlayer> LoadPlayer(string personId, PersonType personType, CancellationToken cancellationToken)
            {
                switch (personType)
                {
                    case PersonType.Player:
                        return await Get<TeamPlayer>(
                            ApiSettings.HostWithVersion("v2") + "teams/person?id=" + personId + "&player=true");
                    default:    
                        return await Get<TeamPlayer>(
                            ApiSettings.HostWithVersion("v2") + "teams/person?id=" + personId);
                }
            }
    
            #endregion
        }
}
