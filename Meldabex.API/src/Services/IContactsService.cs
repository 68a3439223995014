/*
 * Declares asynchronous loading of contact details for the stadium and for the office, without
 * cancellation.
 */
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
    public interface IContactsService
    {
        Task<ContactInfo> LoadStadiumInfo();
        Task<ContactInfo> LoadOfficeInfo();
    }
}
