/*
 * Stands in for the match service by wrapping a real MatchesService and passing most calls
 * straight through to it. Three calls are reshaped to look like a match in progress. The closest
 * match gets a fixed id, four buttons and multiple tickets. Match details are fetched once, kept
 * in _match, and both scores rise by one on every request. Match time gets a start pinned in a
 * static field. The two match-detail methods share _match, so whichever runs first fetches it and
 * the other reuses it.
 */
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;
using Meldabex.API.Services.Implementation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldabex.API.Services.Fakes
{
    public partial class MatchesFakeService : IMatchesService
    {
        /// <summary>
        /// Target address of every button that LoadClosestMatch attaches.
        /// </summary>
        private const string HttpsGoogleCom = "https://google.com";
        private const string HomeTeamLogo = "https://google.com/images/branding/googlelogo/2x/googlelogo_color_272x92dp.png";
        private const string OnTheRoadTeamLogo = "https://google.com/images/branding/googleg/1x/googleg_standard_color_128dp.png";

        /// <summary>
        /// Real service built over the same connection and cache; every member either calls it
        /// directly or edits what it returns.
        /// </summary>
        private IMatchesService _realMatchesService;
        /// <summary>
        /// Static, so the first pinned start time is shared by all instances for the life of the
        /// process.
        /// </summary>
        private static DateTimeOffset? _matchStartTime;

        /// <summary>
        /// Match model held after the first detail load; both detail methods return and change this
        /// same object, so its score keeps growing across calls.
        /// </summary>
        private Match _match;

        public MatchesFakeService(IConnectionService connectionService, IApiCache apiCache)
        {
            _realMatchesService = new MatchesService(connectionService, apiCache);
        }

        /// <summary>
        /// Marks the closest match as having no tickets and as a Champions League tour with a fixed
        /// tour id.
        /// </summary>
        private void BeforMatch(ClosestMatchInfo match)
        {
            match.MatchTicketType = MatchTicketType.NoTickets;
            match.TourStyle = TourStyle.ChampionsLeague;
            match.TourId = "30799";
        }
        private void BeforMatch(Match match)
        {
            //зелёный текст сверху: ДО МАТЧА
            match.Status = MatchStatus.BeforeGame;
            match.IsOurTeamHomeMatch = false;

            // кнопка ТРАНСЛЯЦИЯ
            match.VideoBroadcastUrl = "https://stream.example";

            // не наш матч, встреча на выезде
            match.HomeTeam.IsOurTeam = false;

            match.TournamentName = "ФОНБЕТ-Первенство России по футболу среди команд";
            match.Tour = "13 тур";
        }
        /// <summary>
        /// Gives a single ticket plus two buttons, one for the ticket and one for ordering food to
        /// the seat; the list is copied to an array because Buttons is assigned an array.
        /// </summary>
        private void AbonBeforMatch(ClosestMatchInfo match)
        {
            match.MatchTicketType = MatchTicketType.SingleTicket;
            match.Buttons = new List<MatchButton>() { new MatchButton { ButtonType = MatchButtonType.YourTickets, Name = "Билет" }, new MatchButton { ButtonType = MatchButtonType.OnStadium, Name = "ЕДА НА ВАШЕ МЕСТО" } }.ToArray();
        }
        private void AbonBeforMatch(Match match)
        {
            //зелёный текст сверху: ДО МАТЧА
            match.Status = MatchStatus.BeforeGame;
        }
        /// <summary>
        /// After the game there is a single ticket, and the best-player display is turned on.
        /// </summary>
        private void AfterMatch(ClosestMatchInfo match)
        {
            match.MatchTicketType = MatchTicketType.SingleTicket;
            match.ShowGDriveBestPlayer = true;
        }
        private void AfterMatch(Match match)
        {
            // Dates the match two days back from local now, so a call at 18:00 on a Friday gives
            // 18:00 on the Wednesday.
            match.Date = DateTime.Now.AddHours(-48);
            match.TournamentName = "ФОНБЕТ-Первенство России по футболу среди команд";
            match.Tour = "13 тур";
            match.Status = MatchStatus.AfterGame;
        }
        /// <summary>
        /// Leaves closest-match info unchanged; LoadClosestMatch calls it and then applies its own
        /// overrides.
        /// </summary>
        private void InGame(ClosestMatchInfo match)
        {
        }
        private void InGame(Match match)
        {
           
            match.Status = MatchStatus.InGame;
            
        }

        /// <summary>
        /// Makes the timer look live: the current time is now, the time type is Time1, and the
        /// start is pinned on first use.
        /// </summary>
        private void InGame(MatchTime matchTime)
        {
            matchTime.CurrentTime = DateTimeOffset.Now;
            if (!_matchStartTime.HasValue)
            {
                // Start is the current time plus three hours minus one minute, so 10:00 gives
                // 12:59; it is kept from then on, and later calls move CurrentTime but not Start.
                _matchStartTime = matchTime.CurrentTime.AddHours(3).AddMinutes(-1);
            }
            // DateTime keeps the clock reading in the original offset and drops the offset itself.
            matchTime.Start = _matchStartTime.Value.DateTime;
            matchTime.TimeType = TimeType.Time1;
        }

        /// <summary>
        /// Takes the real closest match and overwrites its id, buttons and ticket type; whatever
        /// the real service returned for these is replaced.
        /// </summary>
        public async Task<ClosestMatchInfo> LoadClosestMatch(CancellationToken cancellationToken)
        {
            var match = await _realMatchesService.LoadClosestMatch(cancellationToken);
            InGame(match);
            match.MatchId = "12345";
            // Four buttons, each pointing at the same address.
            match.Buttons = new[] {   
                new MatchButton { ButtonType = MatchButtonType.YourTickets, Name = "YourTickets", Ref = HttpsGoogleCom },
                new MatchButton { ButtonType = MatchButtonType.Food, Name = "Food", Ref = HttpsGoogleCom },
                new MatchButton { ButtonType = MatchButtonType.Questions, Name = "Questions", Ref = HttpsGoogleCom },
                new MatchButton { ButtonType = MatchButtonType.TvTranslation, Name = "TvTranslation", Ref = HttpsGoogleCom },
            };

            match.MatchTicketType = MatchTicketType.MultipleTickets;
            return match;
        }

        /// <summary>
        /// The first call fetches by id, marks the match in progress and zeroes both scores. Every
        /// call, the first included, then adds one goal per side, so the first call returns 1:1 and
        /// the third returns 3:3. Later calls ignore id and return the stored match.
        /// </summary>
        public async Task<Match> LoadMatchInfo(string id, CancellationToken cancellationToken)
        {
            if (_match == null)
            {
                _match = await _realMatchesService.LoadMatchInfo(id, cancellationToken);
                InGame(_match);

                _match.Score.HomeTeam.Goals = 0;
                _match.Score.OnTheRoadTeam.Goals = 0;
            }

            _match.Score.HomeTeam.Goals += 1;
            _match.Score.OnTheRoadTeam.Goals += 1;


            return _match;
        }
        /// <summary>
        /// Always calls the real service, even when _match is already held, then applies the same
        /// scoring as LoadMatchInfo to the shared _match.
        /// </summary>
        public async Task<CachedModel<Match>> LoadMatchInfoWithCacheCheck(string id, CancellationToken cancellationToken)
        {
            var matchResponse = await _realMatchesService.LoadMatchInfoWithCacheCheck(id, cancellationToken);

            if (_match == null)
            {
                _match = matchResponse.Model;

                _match.Score.HomeTeam.Goals = 0;
                _match.Score.OnTheRoadTeam.Goals = 0;
            }
            else
            {
                // Once _match exists, the fresh response is dropped and a new wrapper holding only
                // _match is returned, so its other fields keep their defaults.
                matchResponse = new CachedModel<Match>() { Model = _match };
            }

            // Model is _match on both branches, so the status set here reaches the stored match.
            InGame(matchResponse.Model);

            _match.Score.HomeTeam.Goals += 1;
            _match.Score.OnTheRoadTeam.Goals += 1;

            // Always reported as differing from the cached copy.
            matchResponse.IsCacheSameWithResponse = false;

            return matchResponse;
        }

        /// <summary>
        /// Real timing, with CurrentTime, Start and TimeType replaced.
        /// </summary>
        public async Task<MatchTime> LoadMatchTime(string matchId, CancellationToken cancellationToken)
        {
            var matchTime = await _realMatchesService.LoadMatchTime(matchId, cancellationToken);
            InGame(matchTime);
            return matchTime;
        }

        /// <summary>
        /// From here on, each member passes its arguments to the wrapped service and returns that
        /// task unchanged, without awaiting it.
        /// </summary>
        public Task<ComingMatches> LoadComingMatch(CancellationToken cancellationToken)
        {
            return _realMatchesService.LoadComingMatch(cancellationToken);
        }

        public Task<List<MediaPhoto>> GetPhotos(string matchId, CancellationToken cancellationToken)
        {
            return _realMatchesService.GetPhotos(matchId, cancellationToken);
        }

        public Task<List<MediaVideo>> GetVideos(string matchId, CancellationToken cancellationToken)
        {
            return _realMatchesService.GetVideos(matchId, cancellationToken);
        }

        public Task<List<Category>> LoadMatchesTeams(CancellationToken cancellationToken)
        {
            return _realMatchesService.LoadMatchesTeams(cancellationToken);
        }
        public Task<List<Event>> LoadMatchEvents(string id, CancellationToken cancellationToken)
        {
            return _realMatchesService.LoadMatchEvents(id, cancellationToken);
        }
        public Task<List<Event>> LoadMatchEventsForCard(string id, CancellationToken cancellationToken)
        {
            return _realMatchesService.LoadMatchEventsForCard(id, cancellationToken);
        }
        public Task<List<StatsGroup>> LoadMatchStatistics(string matchId, CancellationToken cancellationToken)
        {
            return _realMatchesService.LoadMatchStatistics(matchId, cancellationToken);
        }
        public Task<List<Match>> LoadParallelsMatches(string matchId, CancellationToken cancellationToken)
        {
            return _realMatchesService.LoadParallelsMatches(matchId, cancellationToken);
        }
        /// <summary>
        /// Paging values offset and count go through as given.
        /// </summary>
        public Task<List<Match>> LoadTeamMatches(string teamId, string seasonId, int offset, int count, CancellationToken cancellationToken)
        {
            return _realMatchesService.LoadTeamMatches(teamId, seasonId, offset, count, cancellationToken);
        }
        public Task<List<Match>> LoadTotalizatorMatches(string matchId, CancellationToken cancellationToken)
        {
            return _realMatchesService.LoadTotalizatorMatches(matchId, cancellationToken);
        }
        public Task<bool> MessengerAvailability(string matchId, CancellationToken cancellationToken)
        {
            return _realMatchesService.MessengerAvailability(matchId, cancellationToken);
        }
        /// <summary>
        /// Submissions go to the real service too; nothing is held back in this wrapper.
        /// </summary>
        public Task SendTotalizatorMatches(IEnumerable<TotalizatorMatch> matches, CancellationToken cancellationToken)
        {
            return _realMatchesService.SendTotalizatorMatches(matches, cancellationToken);
        }
        public Task<bool> SocialsAvailability(string matchId, CancellationToken cancellationToken)
        {
            return _realMatchesService.SocialsAvailability(matchId, cancellationToken);
        }
        public Task<bool> TotalizatorAvailability(string matchId, CancellationToken cancellationToken)
        {
            return _realMatchesService.TotalizatorAvailability(matchId, cancellationToken);
        }
        public Task<HtmlContent> TotalizatorRules(CancellationToken cancellationToken)
        {
            return _realMatchesService.TotalizatorRules(cancellationToken);
        }
    }
}
