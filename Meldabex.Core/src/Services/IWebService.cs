/*
 * Clears stored web cookies asynchronously.
 */
using System.Threading.Tasks;

namespace Meldabex.Core.Services
{
    public interface IWebService
    {
        Task ClearCookies();
    }
}
