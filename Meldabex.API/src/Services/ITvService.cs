/*
 * Declares loading main videos, optionally for one match; matchId defaults to null and comes after
 * the token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface ITvService
    {
        Task<List<MediaVideo>> GetMainVideos(CancellationToken cancellationToken, string matchId = null);
    }
}
