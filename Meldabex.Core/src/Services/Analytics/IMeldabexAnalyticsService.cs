/*
 * Reports navigation to a screen together with a latitude and longitude, asynchronously.
 */
using System.Threading.Tasks;

namespace Meldabex.Core.Services.Analytics
{
    public interface IMeldabexAnalyticsService
    {
        Task NavigateTo(string screenName, double latitude, double longitude);
    }
}
