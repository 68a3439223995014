/*
 * Fetches the review-request settings as a ReviewInfo from the v2 review endpoint, with one GET
 * per call and no state kept between calls.
 */
using System;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
        public class ReviewService : BaseService, IReviewService
        {
            #region -- Private helpers --
    
            /// <summary>
            /// Relative path that is joined to the versioned host.
            /// </summary>
            private const string REVIEW_URL = "review";
    
            #endregion
    
            #region -- Public constructors --
    
            public ReviewService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
                apiCache)
            {
            }
    
            #endregion
    
            #region -- IReviewService implementation --
    
            /// <summary>
            /// Not cached, so switching the review request on or off takes effect at once.
            /// </summary>
            public async Task<ReviewInfo> GetReviewInfo()
            {
                // Takes no cancellation token, so the call runs until Get returns or throws.
                return await Get<ReviewInfo>(ApiSettings.HostWithVersion("v2") + REVIEW_URL);
            }
    
            #endregion
        }
}
