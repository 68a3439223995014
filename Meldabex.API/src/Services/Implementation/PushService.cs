/*
 * Registers the device for push notifications by posting its token and a user Guid to the v2
 * push/devices endpoint. Every call sends a new post, and no state is kept between calls.
 */
using System;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
        /// <summary>
        /// Each registration posts the device's push token with the user's Guid, Guid.Empty for no
        /// signed-in user.
        /// </summary>
        public class PushService : BaseService, IPushService
        {
            #region -- Private helpers --
    
            /// <summary>
            /// Relative path that is joined to the versioned host.
            /// </summary>
            private const string REGISTER_DEVICE_URL = "push/devices";
    
            #endregion
    
            #region -- Public constructors --
    
            public PushService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
                apiCache)
            {
            }
    
            #endregion
    
            #region -- IPushService implementation --
    
            public async Task RegisterDevice(string pushToken, Guid userGuid)
            {
                // The anonymous object's property names, pushToken and userGuid, are what
                // ToStringContent is given to serialize. There is no cancellation token, and the
                // response is not read. A null pushToken is passed on as it is.
                await Post(ApiSettings.HostWithVersion("v2") + REGISTER_DEVICE_URL,
                    ToStringContent(new { pushToken = pushToken, userGuid = userGuid }));
            }
    
            #endregion
        }
}
