/*
 * Starts a usage count, and asks for an app review when the implementation decides one is due.
 */
using System.Threading.Tasks;

namespace Meldabex.Core.Services
{
    public interface IAppReviewService
    {
        void StartCount();
        Task RequestReviewIfNeeded();
    }
}
