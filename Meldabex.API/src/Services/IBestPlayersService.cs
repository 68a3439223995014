/*
 * Loads best players for one championship and season; the cancellation token defaults to none.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface IBestPlayersService
    {
        Task<ChampionshipBestPlayers> LoadByChampionship(string championshipId, string seasonId, CancellationToken cancellationToken = default);
    }
}
