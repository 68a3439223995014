/*
 * Loads the main banners asynchronously as a list; a cancellation token can stop the call.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface IBannersService
    {
        Task<List<Banner>> LoadMainBanners(CancellationToken cancellationToken);
    }
}
