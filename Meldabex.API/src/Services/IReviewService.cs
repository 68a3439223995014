/*
 * Declares one asynchronous, uncancellable load of review information.
 */
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface IReviewService
    {
        Task<ReviewInfo> GetReviewInfo();
    }
}
