/*
 * Declares match-day queries: availability, a location check from coordinates, hints and share
 * text.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface IOnMatchService
    {
        /// <summary>
        /// The token is nullable and defaults to null; the other three methods take none.
        /// </summary>
        Task<MatchAvailability> CheckMatchAvailability(CancellationToken? cancellationToken = null);
        Task<Availability> CheckLocation(double latitude, double longitude);
        Task<List<Hint>> LoadHints();
        Task<Share> LoadTextForShare();
    }
}
