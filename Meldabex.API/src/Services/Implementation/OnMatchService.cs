/*
 * Sends the match-day screen's four requests to v2 endpoints through BaseService's Get and returns
 * each response as its model. Each call builds its URL from ApiSettings.HostWithVersion("v2") plus
 * one relative path constant. Only the availability check takes a cancellation token. Only the
 * hints and share calls pass caching arguments to Get. The class keeps no state of its own between
 * calls.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
    /// <summary>
    /// The at-the-match screen. The availability checks are asked afresh each time; hints and the
    /// share text are cached for 10 minutes.
    /// </summary>
    public class OnMatchService : BaseService, IOnMatchService
    {
        #region -- Private helpers --

        /// <summary>
        /// Relative paths that each method joins directly to the versioned host string, with no
        /// separator added here.
        /// </summary>
        private const string AVAILABILITY_URL = "onmatch/availability";
        private const string LOCATION_URL = "onmatch/location";
        private const string HINTS_URL = "onmatch/hints";
        private const string SHARE_URL = "onmatch/share";

        #endregion

        #region -- Public constructors --

        public OnMatchService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
            apiCache)
        {
        }

        #endregion

        #region -- IOnMatchService implementation --

        public async Task<MatchAvailability> CheckMatchAvailability(CancellationToken? cancellationToken = null)
        {
            // The caller's optional token is passed by name, so a null token reaches Get
            // unchanged; the request has no query parameters.
            return await Get<MatchAvailability>(ApiSettings.HostWithVersion("v2") + AVAILABILITY_URL,
                cancellationToken: cancellationToken);
        }

        /// <summary>
        /// The coordinates are written with a dot whatever the device's culture.
        /// </summary>
        public async Task<Availability> CheckLocation(double latitude, double longitude)
        {
            // Under a culture with a decimal comma, 55.75 would otherwise become "55,75" and read
            // as a different value in the query string.
            var lat = latitude.ToString(CultureInfo.InvariantCulture);
            var lon = longitude.ToString(CultureInfo.InvariantCulture);
            // This call takes no cancellation token and passes no caching arguments, so every call
            // goes to the server and runs until Get returns or throws.
            return await Get<Availability>($"{ApiSettings.HostWithVersion("v2")}{LOCATION_URL}?latitude={lat}&longitude={lon}");
        }

        public async Task<List<Hint>> LoadHints()
        {
            // The two nulls leave Get's middle arguments unset, and the trailing true and 600 are
            // the caching arguments that the class summary refers to.
            return await Get<List<Hint>>(ApiSettings.HostWithVersion("v2") + HINTS_URL, null, null, true, 600);
        }

        public async Task<Share> LoadTextForShare()
        {
            return await Get<Share>(ApiSettings.HostWithVersion("v2") + SHARE_URL, null, null, true, 600);
        }

        #endregion
    }
}
