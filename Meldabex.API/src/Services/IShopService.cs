/*
 * Declares fetching shop orders as a dictionary from string keys to order models, with
 * cancellation.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.API.Models.Orders;

namespace Meldabex.API.Services
{
    public interface IShopService
    {
        Task<Dictionary<string, ShopOrderModel>> GetOrders(CancellationToken cancellationToken);
    }
}
