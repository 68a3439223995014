/*
 * Reads ticket data from ApiSettings.AuthHost, namely an auth code object and the list of orders,
 * each through a single inherited Get.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models;
using Meldabex.API.Models.Orders;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
        public class TicketsService : BaseService, ITicketsService
        {
            #region -- Private helpers --
    
            private const string TICKETS_ORDERS = "tickets/list";
    
            #endregion
    
            #region -- Public constructors --
    
            public TicketsService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
                apiCache)
            {
            }
    
            #endregion
    
            #region -- ITicketsService implementation --
    
            public async Task<TicketsAuth> GetTicketsAuth()
            {
                // Only the URL is passed, so Get's other parameters keep their defaults.
                return await Get<TicketsAuth>(ApiSettings.AuthHost + "tickets_auth_code");
            }
    
            public async Task<TicketsOrdersModel> GetOrders(CancellationToken cancellationToken)
            {
                // Passes the caller's token and puts 60 in the last Get slot, where the team data
                // calls use 3600.
                return await Get<TicketsOrdersModel>(ApiSettings.AuthHost + TICKETS_ORDERS, null, cancellationToken,
                    true, 60);
            }
    
            #endregion
        }
}
