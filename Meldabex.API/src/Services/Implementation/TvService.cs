/*
 * Fetches the screen video list from the v2_2 API, optionally for one match, through one inherited
 * Get call.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Newtonsoft.Json;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
        public class TvService : BaseService, ITvService
        {
            #region -- Private helpers --
    
            private const string MEDIA_MAIN_VIDEO = "media/video/screen";
    
            #endregion
    
            #region -- Public constructors --
            
            public TvService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
                apiCache)
            { }
    
            #endregion
            
            #region -- Public methods -
            
            public async Task<List<MediaVideo>> GetMainVideos(CancellationToken cancellationToken, string matchId = null)
            {
                // A null matchId is interpolated as an empty string, so the request still carries
                // matchId= with no value. The last Get slot gets 120.
                return await Get<List<MediaVideo>>($"{ApiSettings.HostWithVersion("v2_2")}{MEDIA_MAIN_VIDEO}?matchId={matchId}", null, cancellationToken, true, 120);
            }
            
            #endregion
    
        }
}
