/*
 * Gives derived services typed GET, POST, PUT and DELETE helpers. Each helper turns the
 * connection's RequestResult into bytes and the bytes into a JSON model. Caching, when asked for,
 * sits between the two steps: a hit skips the network, and a fresh answer is stored as a new OK
 * result before it is deserialized. POST answers are keyed by a SHA-256 hash of the body, so the
 * same url with different bodies is cached apart. GetWithCacheCheck always goes to the network and
 * reports whether the answer matched the stored copy.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Services;
using Newtonsoft.Json;
using Meldabex.API.Models;
using Meldabex.API.Services.ApiCache;

namespace Meldabex.API.Services
{
    /// <summary>
    /// Sends the services' requests through IConnectionService and reads the JSON answers. With
    /// useCache, a GET answer (or a POST answer, keyed by its body's hash) is kept in the API cache
    /// for cacheLifetime seconds and served from there until it expires. A failed request comes
    /// out of the connection as ConnectionException.
    /// </summary>
    public abstract class BaseService
    {
        protected BaseService(IConnectionService connectionService, IApiCache apiCache)
        {
            ConnectionService = connectionService;
            ApiCache = apiCache;
        }

        protected IConnectionService ConnectionService { get; }

        protected IApiCache ApiCache { get; }

        /// <summary>
        /// The url is the cache key as given, so the same resource with another query string is a
        /// separate entry.
        /// </summary>
        protected async Task<T> Get<T>(string url, Action<HttpClient> tuneClient = null,
            CancellationToken? cancellationToken = null, bool useCache = false, long cacheLifetime = 0)
        {
            if (useCache && ApiCache.TryLoadGetResult(url, out var cached))
                return Read<T>(ToBytes(cached));

            // ToBytes drains and disposes the result stream, so these bytes are what both the
            // cache and the model use.
            var payload = ToBytes(await ConnectionService.GET(url, cancellationToken, tuneClient));
            // The cache is handed a fresh stream over the same bytes.
            if (useCache)
                ApiCache.Add(url, cacheLifetime, ToResult(payload));
            return Read<T>(payload);
        }

        /// <summary>
        /// Always asks the server, and tells whether its answer equals the cached copy.
        /// </summary>
        protected async Task<CachedModel<T>> GetWithCacheCheck<T>(string url, Action<HttpClient> tuneClient = null,
            CancellationToken? cancellationToken = null, bool useCache = true, long cacheLifetime = 0)
        {
            // The stored copy is read even when useCache is false, since useCache only governs
            // storing. With no stored copy, the flag comes out false.
            var cachedPayload = ApiCache.TryLoadGetResult(url, out var cached) ? ToBytes(cached) : null;
            var payload = ToBytes(await ConnectionService.GET(url, cancellationToken, tuneClient));
            if (useCache)
                ApiCache.Add(url, cacheLifetime, ToResult(payload));
            // The flag compares raw bytes, so the same JSON with different spacing or key order
            // counts as changed.
            return new CachedModel<T>
            {
                Model = Read<T>(payload),
                IsCacheSameWithResponse = cachedPayload != null && cachedPayload.SequenceEqual(payload)
            };
        }

        protected async Task<T> Post<T>(string url, HttpContent content, Action<HttpClient> tuneClient = null,
            CancellationToken? cancellationToken = null, bool useCache = false, long cacheLifetime = 0)
        {
            // The body is hashed only when caching, before sending. Null content gives an empty
            // hash, so its key is the url followed by '#'.
            var hash = useCache ? await Hash(content) : null;
            if (useCache && ApiCache.TryLoadPostResult(url, hash, out var cached))
                return Read<T>(ToBytes(cached));

            var payload = ToBytes(await ConnectionService.POST(url, content, cancellationToken, tuneClient));
            if (useCache)
                ApiCache.Add(url, hash, cacheLifetime, ToResult(payload));
            return Read<T>(payload);
        }

        /// <summary>
        /// Sends without caching and hands back the connection's task; the answer's content is not
        /// read.
        /// </summary>
        protected Task Post(string url, HttpContent content, Action<HttpClient> tuneClient = null,
            CancellationToken? cancellationToken = null)
            => ConnectionService.POST(url, content, cancellationToken, tuneClient);

        /// <summary>
        /// Put and Delete pass no tuneClient and never cache.
        /// </summary>
        protected async Task<T> Put<T>(string url, HttpContent content, CancellationToken? cancellationToken = null)
            => Read<T>(ToBytes(await ConnectionService.PUT(url, content, cancellationToken)));

        protected async Task<T> Delete<T>(string url, CancellationToken? cancellationToken = null)
            => Read<T>(ToBytes(await ConnectionService.DELETE(url, cancellationToken)));

        /// <summary>
        /// Serializes with Newtonsoft defaults into a UTF-8 application/json body.
        /// </summary>
        protected StringContent ToStringContent(object value)
            => new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");

        private static T Read<T>(byte[] payload)
            => JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(payload));

        /// <summary>
        /// The result's stream is disposed after copying, so a RequestResult can be read only once
        /// through here.
        /// </summary>
        private static byte[] ToBytes(RequestResult result)
        {
            using var stream = result.Stream;
            using var memory = new MemoryStream();
            stream.CopyTo(memory);
            return memory.ToArray();
        }

        private static RequestResult ToResult(byte[] payload)
            => new RequestResult(new MemoryStream(payload), System.Net.HttpStatusCode.OK);

        /// <summary>
        /// Produces 64 uppercase hex characters for the 32-byte SHA-256 digest.
        /// </summary>
        private static async Task<string> Hash(HttpContent content)
            => content == null
                ? string.Empty
                : Convert.ToHexString(SHA256.HashData(await content.ReadAsByteArrayAsync()));
    }
}
