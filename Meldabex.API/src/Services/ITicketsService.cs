/*
 * Declares getting ticket authentication data and loading ticket orders; only the order load is
 * cancellable.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.API.Models.Orders;

namespace Meldabex.API.Services
{
    public interface ITicketsService
    {
        Task<TicketsAuth> GetTicketsAuth();
        Task<TicketsOrdersModel> GetOrders(CancellationToken cancellationToken);
    }
}
