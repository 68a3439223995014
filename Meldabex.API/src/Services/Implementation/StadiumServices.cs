using System;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models.StadiumService;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
    public class StadiumServices : BaseService, IStadiumServices
    {
        #region -- Private helpers --

        private const string SEAT_SERVE_TOKEN_URL = "stadium/seatserve/token";
        private const string SERVICES_URL = "stadium/services";

        #endregion

        #region -- Public constructors --

        public StadiumServices(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
            apiCache)
        {
        }

        #endregion

        #region -- IStadiumServices implementation --

        /// <summary>
        /// The answer is the token as a JSON string. The phone is escaped, since it may start
        /// with "+". Nothing is cached.
        /// </summary>
        public async Task<string> GetSeatServeToken(string phone, string appVersion)
        {
            return await Get<string>(
                $"{ApiSettings.HostWithVersion("v2")}{SEAT_SERVE_TOKEN_URL}?phone={Uri.EscapeDataString(phone ?? string.Empty)}&appVersion={Uri.EscapeDataString(appVersion ?? string.Empty)}");
        }

        /// <summary>
        /// The content of the stadium service screens, cached for 10 minutes.
        /// </summary>
        public async Task<StadiumServicesModel> Get(CancellationToken cancellationToken)
        {
            return await Get<StadiumServicesModel>(ApiSettings.HostWithVersion("v2") + SERVICES_URL,
                null, cancellationToken, true, 600);
        }

        #endregion
    }
}
