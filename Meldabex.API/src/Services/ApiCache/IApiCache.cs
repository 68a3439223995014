/*
 * Declares a cache of RequestResult values keyed by URL, or by URL plus hash, each stored with a
 * lifetime in seconds; each Add overload's key matches one TryLoad method.
 */
using ConnectionBase.Services;

namespace Meldabex.API.Services.ApiCache
{
    public interface IApiCache
    {
        void Add(string url, long lifetimeInSeconds, RequestResult result);

        void Add(string url, string hash, long lifetimeInSeconds, RequestResult result);

        bool TryLoadGetResult(string url, out RequestResult result);

        bool TryLoadPostResult(string url, string hash, out RequestResult result);

        void ClearCache(string urlPart);

        void ClearCache();
    }
}
