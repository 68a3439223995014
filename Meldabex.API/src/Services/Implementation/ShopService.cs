using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Meldabex.API.Models.Orders;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services.Implementation
{
    /// <summary>
    /// The user's shop orders, like the ticket orders, come from AuthHost.
    /// </summary>
    public class ShopService : BaseService, IShopService
    {
        #region -- Private helpers --

        private const string SHOP_ORDERS_URL = "shop/orders";

        #endregion

        #region -- Public constructors --

        public ShopService(IConnectionService connectionService, IApiCache apiCache) : base(connectionService,
            apiCache)
        {
        }

        #endregion

        #region -- IShopService implementation --

        /// <summary>
        /// The answer is one JSON object with an order under each key. User data, so not cached.
        /// </summary>
        public async Task<Dictionary<string, ShopOrderModel>> GetOrders(CancellationToken cancellationToken)
        {
            return await Get<Dictionary<string, ShopOrderModel>>(ApiSettings.AuthHost + SHOP_ORDERS_URL,
                cancellationToken: cancellationToken);
        }

        #endregion
    }
}
