/*
 * Stores response payloads in Realm as byte arrays with an absolute expiry time. GET answers are
 * keyed by url, and POST answers by url plus body hash. Add copies the payload out of the result
 * and replaces any entry with the same key. The TryLoad methods return a fresh OK result only
 * while the entry has not expired. Clearing removes entries by url substring or all at once.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using ConnectionBase.Services;
using Realms;

namespace Meldabex.API.Services.ApiCache
{
    /// <summary>
    /// Keeps answers in Realm (CacheModel for GET, RequestModel for POST) until their lifetime
    /// ends; an expired entry is removed when it is asked for.
    /// </summary>
    public class ApiCache : IApiCache
    {
        /// <summary>
        /// Every access calls Realm.GetInstance. ClearCache keeps one instance in a local so the
        /// write and its removals use the same instance.
        /// </summary>
        private static Realm Realm => Realm.GetInstance();

        public void Add(string url, long lifetimeInSeconds, RequestResult result)
        {
            // ExpiresAt is absolute, e.g. a lifetime of 600 expires ten minutes after this call.
            // Adding with update true replaces an entry with the same url rather than failing.
            var model = new CacheModel { Url = url, Payload = Read(result), ExpiresAt = Expiry(lifetimeInSeconds) };
            Realm.Write(() => Realm.Add(model, true));
        }

        public void Add(string url, string hash, long lifetimeInSeconds, RequestResult result)
        {
            // The key joins url and hash with '#', e.g. url u and hash AB give u#AB. Url is stored
            // apart so that ClearCache can match on it.
            var model = new RequestModel
            {
                Key = url + "#" + hash, Url = url, Payload = Read(result), ExpiresAt = Expiry(lifetimeInSeconds)
            };
            Realm.Write(() => Realm.Add(model, true));
        }

        public bool TryLoadGetResult(string url, out RequestResult result)
        {
            // Find looks the entry up by url as its primary key and gives null when there is none.
            var model = Realm.Find<CacheModel>(url);
            return TryLoad(model, model?.ExpiresAt, model?.Payload, out result);
        }

        public bool TryLoadPostResult(string url, string hash, out RequestResult result)
        {
            var model = Realm.Find<RequestModel>(url + "#" + hash);
            return TryLoad(model, model?.ExpiresAt, model?.Payload, out result);
        }

        public void ClearCache(string urlPart)
        {
            var realm = Realm;
            realm.Write(() =>
            {
                // Entries are listed first and then filtered in memory. Contains is
                // case-sensitive, an empty urlPart matches every entry, and a null one throws.
                foreach (var model in realm.All<CacheModel>().ToList().Where(m => m.Url.Contains(urlPart)))
                    realm.Remove(model);
                foreach (var model in realm.All<RequestModel>().ToList().Where(m => m.Url.Contains(urlPart)))
                    realm.Remove(model);
            });
        }

        public void ClearCache()
        {
            var realm = Realm;
            realm.Write(() =>
            {
                // Both tables are emptied in the same write transaction.
                realm.RemoveAll<CacheModel>();
                realm.RemoveAll<RequestModel>();
            });
        }

        private static bool TryLoad(RealmObject model, DateTimeOffset? expiresAt, byte[] payload, out RequestResult result)
        {
            result = null;
            if (model == null)
                return false;
            // An entry is expired once now reaches ExpiresAt, so one added with lifetime 0 is a
            // miss on its next read and is deleted then.
            if (expiresAt <= DateTimeOffset.UtcNow)
            {
                Realm.Write(() => Realm.Remove(model));
                return false;
            }
            // A hit always reports OK, since no status is stored.
            result = new RequestResult(new MemoryStream(payload), HttpStatusCode.OK);
            return true;
        }

        /// <summary>
        /// A negative lifetime gives a time already past.
        /// </summary>
        private static DateTimeOffset Expiry(long lifetimeInSeconds) => DateTimeOffset.UtcNow.AddSeconds(lifetimeInSeconds);

        /// <summary>
        /// Reads the payload and puts a fresh stream back, so the caller can still read it.
        /// </summary>
        private static byte[] Read(RequestResult result)
        {
            using var memory = new MemoryStream();
            result.Stream.CopyTo(memory);
            // ToArray is called twice, so the replacement stream and the returned payload are
            // separate copies.
            result.Stream = new MemoryStream(memory.ToArray());
            return memory.ToArray();
        }
    }
}
