/*
 * Declares getting a seat service token from a phone number and app version, and loading the
 * stadium services model with cancellation.
 */
using Meldabex.API.Models.StadiumService;
using Meldabex.API.Models.UserModels;
using System.Threading;
using System.Threading.Tasks;

namespace Meldabex.API.Services
{
    public interface IStadiumServices
    {
        Task<string> GetSeatServeToken(string phone, string appVersion);
        Task<StadiumServicesModel> Get(CancellationToken cancellationToken);
    }
}
