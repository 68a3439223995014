/*
 * Declares fetching the current app version; the nullable token defaults to null.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface IVersionService
    {
        Task<VersionModel> GetActualAppVersion(CancellationToken? cancellationToken = default);
    }
}
