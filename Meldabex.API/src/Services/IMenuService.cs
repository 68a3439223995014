/*
 * Declares one asynchronous, uncancellable query for club card availability.
 */
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface IMenuService
    {
        Task<ClubCard> GetClubCardAvailability();
    }
}
