using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ConnectionBase.Services
{
    /// <summary>
    /// Provide HTTP connection service.
    /// </summary>
    public interface IConnectionService : IDisposable
    {
        /// <summary>
        /// HTTP handler.
        /// </summary>
        HttpClientHandler HttpHandler { get; }

        /// <summary>
        /// Additional request headers
        /// </summary>
        System.Collections.Generic.Dictionary<string, string> Headers { get; }

        /// <summary>
        /// Perfom GET request.
        /// </summary>
        /// <param name="token">Cancellation token.</param>
        Task<RequestResult> GET(string url, CancellationToken? token = null
            , System.Action<HttpClient> tuneClient = null);

        /// <summary>
        /// Perform POST request.
        /// </summary>
        /// <param name="token">Cancellation token.</param>
        Task<RequestResult> POST(string url, HttpContent postData
            , CancellationToken? token = null, System.Action<HttpClient> tuneClient = null);

        /// <summary>
        /// Perform PUT request.
        /// </summary>
        /// <param name="token">Cancellation token.</param>
        Task<RequestResult> PUT(string url, HttpContent postData
            , CancellationToken? token = null, System.Action<HttpClient> tuneClient = null);

        /// <summary>
        /// Perform DELETE request.
        /// </summary>
        /// <param name="token">Cancellation token.</param>
        Task<RequestResult> DELETE(string url, CancellationToken? token = null, HttpContent postData = null
            , System.Action<HttpClient> tuneClient = null);
    }
}
