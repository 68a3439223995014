/*
 * Declares sending one analytics interactions model asynchronously, with cancellation and no
 * returned result.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models.Analytic;

namespace Meldabex.API.Services
{
    public interface IMeldabexAnalyticsApiService
    {
        Task SendEvent(AnalyticInteractionsModel interactions, CancellationToken cancellationToken);
    }
}
