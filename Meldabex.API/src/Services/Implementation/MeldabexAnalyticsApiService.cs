/*
 * Posts analytics interactions as JSON to ApiSettings.AnalyticsHost, with no caching and no
 * reading of the answer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models.Analytic;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
        /// <summary>
        /// Screen views go to the analytics host as posted JSON, one interaction per call.
        /// </summary>
        public class MeldabexAnalyticsApiService : BaseService, IMeldabexAnalyticsApiService
        {
            #region -- Public constructors --
    
            public MeldabexAnalyticsApiService(IConnectionService connectionService, IApiCache apiCache) : base(
                connectionService, apiCache)
            {
            }
    
            #endregion
    
            #region -- IMeldabexAnalyticsApiService implementation --
    
            public async Task SendEvent(AnalyticInteractionsModel interactions, CancellationToken cancellationToken)
            {
                // Uses the non-generic Post, so any answer body is ignored and only a failure
                // surfaces, as an exception from the connection. The host string itself is the
                // url.
                await Post(ApiSettings.AnalyticsHost, ToStringContent(interactions),
                    cancellationToken: cancellationToken);
            }
    
            #endregion
        }
}
