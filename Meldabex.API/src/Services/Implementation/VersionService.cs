/*
 * Asks the v2 version endpoint for a VersionModel with one uncached GET per call, and passes the
 * caller's optional cancellation token through to Get.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
        public class VersionService : BaseService, IVersionService
        {
            #region -- Private helpers --
    
            /// <summary>
            /// Relative path that is joined to the versioned host.
            /// </summary>
            private const string VERSION_URL = "version";
    
            #endregion
    
            #region -- Public constructors --
    
            public VersionService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
                apiCache)
            {
            }
    
            #endregion
    
            #region -- IVersionService implementation --
    
            /// <summary>
            /// The version in the store; not cached, as it is asked once per start.
            /// </summary>
            public async Task<VersionModel> GetActualAppVersion(CancellationToken? cancellationToken = default)
            {
                // default for a CancellationToken? is null, so a caller that gives no token passes
                // null to Get by name.
                return await Get<VersionModel>(ApiSettings.HostWithVersion("v2") + VERSION_URL,
                    cancellationToken: cancellationToken);
            }
    
            #endregion
        }
}
