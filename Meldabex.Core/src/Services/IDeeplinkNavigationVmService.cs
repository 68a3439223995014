/*
 * Navigates from a deeplink string, in a synchronous form and an awaitable form.
 */
using System.Threading.Tasks;

namespace Meldabex.Core.Services
{
    public interface IDeeplinkNavigationVmService
    {
        void NavigateTo(string deeplink);
        Task NavigateToAsync(string deeplink);
    }
}
