using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
    /// <summary>
    /// Matches live under "matches" on the "v2" host: one match is matches?id=, and what belongs
    /// to one match (events, statistics, time, media...) sits under matches/{matchId}/. Live data
    /// is cached for a minute at most; the match-time and event feeds are never cached.
    /// </summary>
    public class MatchesService : BaseService, IMatchesService
    {
        #region -- Private helpers --

        private const string MATCHES_URL = "matches";
        private const string COMING_MATCH_URL = "matches/coming";
        private const string MATCHES_TEAMS_URL = "matches/teams";
        private const string CLOSEST_MATCHES_URL = "matches/closest";
        private const string CLOSEST_MATCH_INFO_URL = "matches/closest/info";
        private const string TOTALIZATOR_URL = "matches/totalizator";
        private const string TOTALIZATOR_RULES_URL = "matches/totalizator/rules";

        /// <summary>
        /// The root of everything that belongs to one match, e.g. matches/42/events.
        /// </summary>
        private static string MatchUrl(string matchId, string part)
            => $"{ApiSettings.HostWithVersion("v2")}{MATCHES_URL}/{matchId}/{part}";

        #endregion

        #region -- Public constructors --

        public MatchesService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
            apiCache)
        {
        }

        #endregion

        #region -- IMatchesService implementation --

        public async Task<ComingMatches> LoadComingMatch(CancellationToken cancellationToken)
        {
            return await Get<ComingMatches>(ApiSettings.HostWithVersion("v2") + COMING_MATCH_URL,
                null, cancellationToken, true, 60);
        }

        /// <summary>
        /// The teams that have a calendar, as tabs; cached for an hour.
        /// </summary>
        public async Task<List<Category>> LoadMatchesTeams(CancellationToken cancellationToken)
        {
            return await Get<List<Category>>(ApiSettings.HostWithVersion("v2") + MATCHES_TEAMS_URL,
                null, cancellationToken, true, 3600);
        }

        /// <summary>
        /// One page of a team's calendar in a season, cached for 10 minutes.
        /// </summary>
        public async Task<List<Match>> LoadTeamMatches(string teamId, string seasonId, int offset, int count,
            CancellationToken cancellationToken)
        {
            return await Get<List<Match>>(
                $"{ApiSettings.HostWithVersion("v2")}{MATCHES_URL}?teamId={teamId}&seasonId={seasonId}&offset={offset}&count={count}",
                null, cancellationToken, true, 600);
        }

        public async Task<bool> TotalizatorAvailability(string matchId, CancellationToken cancellationToken)
        {
            return await Get<bool>(MatchUrl(matchId, "totalizator/availability"),
                cancellationToken: cancellationToken);
        }

        public async Task<HtmlContent> TotalizatorRules(CancellationToken cancellationToken)
        {
            return await Get<HtmlContent>(ApiSettings.HostWithVersion("v2") + TOTALIZATOR_RULES_URL,
                null, cancellationToken, true, 3600);
        }

        /// <summary>
        /// The matches to predict around one match. They carry the user's picks, so nothing is
        /// cached.
        /// </summary>
        public async Task<List<Match>> LoadTotalizatorMatches(string matchId, CancellationToken cancellationToken)
        {
            return await Get<List<Match>>(MatchUrl(matchId, "totalizator"),
                cancellationToken: cancellationToken);
        }

        /// <summary>
        /// The picks go as one JSON list in the body.
        /// </summary>
        public async Task SendTotalizatorMatches(IEnumerable<TotalizatorMatch> matches, CancellationToken cancellationToken)
        {
            await Post(ApiSettings.HostWithVersion("v2") + TOTALIZATOR_URL, ToStringContent(matches),
                cancellationToken: cancellationToken);
        }

        public async Task<bool> MessengerAvailability(string matchId, CancellationToken cancellationToken)
        {
            return await Get<bool>(MatchUrl(matchId, "messenger/availability"),
                cancellationToken: cancellationToken);
        }

        public async Task<List<Match>> LoadParallelsMatches(string matchId, CancellationToken cancellationToken)
        {
            return await Get<List<Match>>(MatchUrl(matchId, "parallels"),
                null, cancellationToken, true, 60);
        }

        /// <summary>
        /// Cached for a minute; LoadMatchInfoWithCacheCheck reads and refreshes the same entry.
        /// </summary>
        public async Task<Match> LoadMatchInfo(string id, CancellationToken cancellationToken)
        {
            return await Get<Match>($"{ApiSettings.HostWithVersion("v2")}{MATCHES_URL}?id={id}",
                null, cancellationToken, true, 60);
        }

        public async Task<CachedModel<Match>> LoadMatchInfoWithCacheCheck(string id, CancellationToken cancellationToken)
        {
            return await GetWithCacheCheck<Match>($"{ApiSettings.HostWithVersion("v2")}{MATCHES_URL}?id={id}",
                null, cancellationToken, true, 60);
        }

        public async Task<List<Event>> LoadMatchEvents(string id, CancellationToken cancellationToken)
        {
            return await Get<List<Event>>(MatchUrl(id, "events"), cancellationToken: cancellationToken);
        }

        /// <summary>
        /// The text broadcast of the match center, before, during and after the game.
        /// </summary>
        public async Task<List<MatchEvent>> LoadMatchCenterEvents(string id, CancellationToken cancellationToken)
        {
            return await Get<List<MatchEvent>>(MatchUrl(id, "events/center"), cancellationToken: cancellationToken);
        }

        public async Task<List<Event>> LoadMatchEventsForCard(string id, CancellationToken cancellationToken)
        {
            return await Get<List<Event>>(MatchUrl(id, "events/card"), cancellationToken: cancellationToken);
        }

        public async Task<List<StatsGroup>> LoadMatchStatistics(string matchId, CancellationToken cancellationToken)
        {
            return await Get<List<StatsGroup>>(MatchUrl(matchId, "statistics"),
                null, cancellationToken, true, 60);
        }

        public async Task<bool> SocialsAvailability(string matchId, CancellationToken cancellationToken)
        {
            return await Get<bool>(MatchUrl(matchId, "socials/availability"),
                cancellationToken: cancellationToken);
        }

        public async Task<List<MediaPhoto>> GetPhotos(string matchId, CancellationToken cancellationToken)
        {
            return await Get<List<MediaPhoto>>(MatchUrl(matchId, "photos"),
                null, cancellationToken, true, 600);
        }

        public async Task<List<MediaVideo>> GetVideos(string matchId, CancellationToken cancellationToken)
        {
            return await Get<List<MediaVideo>>(MatchUrl(matchId, "videos"),
                null, cancellationToken, true, 600);
        }

        /// <summary>
        /// The launch screen loads this ahead of the main screen, so it is cached for a minute.
        /// </summary>
        public async Task<ClosestMatchInfo> LoadClosestMatch(CancellationToken cancellationToken)
        {
            return await Get<ClosestMatchInfo>(ApiSettings.HostWithVersion("v2") + CLOSEST_MATCH_INFO_URL,
                null, cancellationToken, true, 60);
        }

        /// <summary>
        /// CurrentTime is the server's clock, so this is never cached.
        /// </summary>
        public async Task<MatchTime> LoadMatchTime(string matchId, CancellationToken cancellationToken)
        {
            return await Get<MatchTime>(MatchUrl(matchId, "time"), cancellationToken: cancellationToken);
        }

        public async Task<List<TeamsStatitstics>> LoadTeamsStatitstics(string matchId, CancellationToken cancellationToken)
        {
            return await Get<List<TeamsStatitstics>>(MatchUrl(matchId, "teams_statistics"),
                null, cancellationToken, true, 600);
        }

        /// <summary>
        /// Earlier meetings of the two teams; they do not change, so they are cached for an hour.
        /// </summary>
        public async Task<List<Match>> LoadMatchesHistory(string matchId, CancellationToken cancellationToken)
        {
            return await Get<List<Match>>(MatchUrl(matchId, "history"),
                null, cancellationToken, true, 3600);
        }

        public async Task<List<Match>> LoadClosestMatches(CancellationToken cancellationToken)
        {
            return await Get<List<Match>>(ApiSettings.HostWithVersion("v2") + CLOSEST_MATCHES_URL,
                null, cancellationToken, true, 60);
        }

        #endregion
    }
}
