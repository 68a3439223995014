/*
 * Declares the match data operations: upcoming and closest matches, team fixtures, per-match info,
 * events, statistics, media, and the availability checks and data for the totalizator, messenger
 * and socials features. Every method takes a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface IMatchesService
    {
        Task<ComingMatches> LoadComingMatch(CancellationToken cancellationToken);
        Task<List<Category>> LoadMatchesTeams(CancellationToken cancellationToken);
        /// <summary>
        /// Pages a team's matches within one season by offset and count.
        /// </summary>
        Task<List<Match>> LoadTeamMatches(string teamId, string seasonId, int offset, int count, CancellationToken cancellationToken);
        /// <summary>
        /// The availability checks for the totalizator, messenger and socials each take a match ID
        /// and return a plain bool.
        /// </summary>
        Task<bool> TotalizatorAvailability(string matchId, CancellationToken cancellationToken);
        Task<HtmlContent> TotalizatorRules(CancellationToken cancellationToken);
        Task<List<Match>> LoadTotalizatorMatches(string matchId, CancellationToken cancellationToken);
        /// <summary>
        /// Sends a batch of entries and returns nothing beyond the completion of the task.
        /// </summary>
        Task SendTotalizatorMatches(IEnumerable<TotalizatorMatch> matches, CancellationToken cancellationToken);
        Task<bool> MessengerAvailability(string matchId, CancellationToken cancellationToken);
		Task<List<Match>> LoadParallelsMatches(string matchId, CancellationToken cancellationToken);
        Task<Match> LoadMatchInfo(string id, CancellationToken cancellationToken);
        /// <summary>
        /// Takes the same parameters as LoadMatchInfo, but the Match comes wrapped in CachedModel.
        /// </summary>
        Task<CachedModel<Match>> LoadMatchInfoWithCacheCheck(string id, CancellationToken cancellationToken);
        /// <summary>
        /// Three event loaders share an ID parameter; two return Event lists, and
        /// LoadMatchCenterEvents returns MatchEvent items.
        /// </summary>
        Task<List<Event>> LoadMatchEvents(string id, CancellationToken cancellationToken);
        Task<List<MatchEvent>> LoadMatchCenterEvents(string id, CancellationToken cancellationToken);
        Task<List<Event>> LoadMatchEventsForCard(string id, CancellationToken cancellationToken);
        Task<List<StatsGroup>> LoadMatchStatistics(string matchId, CancellationToken cancellationToken);
        Task<bool> SocialsAvailability(string matchId, CancellationToken cancellationToken);
        Task<List<MediaPhoto>> GetPhotos(string matchId, CancellationToken cancellationToken);
        Task<List<MediaVideo>> GetVideos(string matchId, CancellationToken cancellationToken);
        Task<ClosestMatchInfo> LoadClosestMatch(CancellationToken cancellationToken);
        Task<MatchTime> LoadMatchTime(string matchId, CancellationToken cancellationToken);
        Task<List<TeamsStatitstics>> LoadTeamsStatitstics(string matchId, CancellationToken cancellationToken);

		Task<List<Match>> LoadMatchesHistory(string matchId, CancellationToken cancellationToken);
		Task<List<Match>> LoadClosestMatches(CancellationToken cancellationToken);
	}
}
