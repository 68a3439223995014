/*
 * Declares recording a named event synchronously, with no result.
 */
namespace Meldabex.API.Services
{
    public interface IYandexMetricaService
    {
        void TrackEvent(string eventName);
    }
}
