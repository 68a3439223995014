/*
 * Sends GET, POST, PUT and DELETE requests through one shared handler. Every outcome becomes
 * either a RequestResult or a ConnectionException. Each public verb forwards to Send. Send picks
 * the shared client or a tuned client made for that call, copies Headers onto the request, and
 * bounds the whole exchange, sending and reading the body, by the timeout given to the
 * constructor. The body is read fully into memory before the status is checked, so a failure can
 * carry the server's text. Cancellation is sorted into timeout and manual cases by checking which
 * token fired.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ConnectionBase.Exceptions;

namespace ConnectionBase.Services
{
    /// <summary>
    /// Sends each request over HttpHandler with Headers added; a successful answer comes back
    /// as a RequestResult holding its payload, anything else as a ConnectionException.
    /// </summary>
    public class ConnectionService : IConnectionService
    {
        /// <summary>
        /// Built over HttpHandler without owning it. Its own Timeout is infinite, so only the
        /// per-call token made from _timeout ends a request.
        /// </summary>
        private readonly HttpClient _client;
        private readonly TimeSpan _timeout;

        /// <summary>
        /// Uses a fresh default handler, which Dispose later releases.
        /// </summary>
        public ConnectionService(TimeSpan timeout) : this(new HttpClientHandler(), timeout)
        {
        }

        public ConnectionService(HttpClientHandler handler, TimeSpan timeout)
        {
            HttpHandler = handler;
            _timeout = timeout;
            _client = new HttpClient(handler, false) { Timeout = Timeout.InfiniteTimeSpan };
        }

        public HttpClientHandler HttpHandler { get; }

        /// <summary>
        /// Copied onto each request at send time, so a change here affects only later calls.
        /// </summary>
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();

        public Task<RequestResult> GET(string url, CancellationToken? token = null, Action<HttpClient> tuneClient = null)
            => Send(HttpRequestMethod.Get, url, null, token, tuneClient);

        public Task<RequestResult> POST(string url, HttpContent postData, CancellationToken? token = null,
            Action<HttpClient> tuneClient = null)
            => Send(HttpRequestMethod.Post, url, postData, token, tuneClient);

        public Task<RequestResult> PUT(string url, HttpContent postData, CancellationToken? token = null,
            Action<HttpClient> tuneClient = null)
            => Send(HttpRequestMethod.Put, url, postData, token, tuneClient);

        /// <summary>
        /// Unlike POST and PUT, postData comes after token here, so content passed by position
        /// needs a token first.
        /// </summary>
        public Task<RequestResult> DELETE(string url, CancellationToken? token = null, HttpContent postData = null,
            Action<HttpClient> tuneClient = null)
            => Send(HttpRequestMethod.Delete, url, postData, token, tuneClient);

        private async Task<RequestResult> Send(HttpRequestMethod method, string url, HttpContent content,
            CancellationToken? token, Action<HttpClient> tuneClient)
        {
            // A tuned client is made only when tuneClient is given. It shares HttpHandler and is
            // disposed at the end of the call without disposing the handler.
            using var tuned = tuneClient == null
                ? null
                : new HttpClient(HttpHandler, false) { Timeout = Timeout.InfiniteTimeSpan };
            tuneClient?.Invoke(tuned);
            var client = tuned ?? _client;

            // The method name is the enum member in capitals, e.g. Get gives GET.
            var request = new HttpRequestMessage(new HttpMethod(method.ToString().ToUpperInvariant()), url)
            {
                Content = content
            };
            // TryAddWithoutValidation skips format checks. A header the request headers refuse,
            // such as a content header, is dropped without an error.
            foreach (var header in Headers.ToList())
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);

            // The clock starts here, so the limit covers sending and reading the body together.
            // The linked token fires on either the timeout or the caller's token.
            using var timeout = new CancellationTokenSource(_timeout);
            using var linked = CancellationTokenSource.CreateLinkedTokenSource(timeout.Token,
                token ?? CancellationToken.None);
            try
            {
                var response = await client.SendAsync(request, linked.Token).ConfigureAwait(false);
                // The body is read before the status check so that a failed answer can carry its
                // text.
                var payload = await response.Content.ReadAsByteArrayAsync(linked.Token).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    // This exception is neither an OperationCanceledException nor an
                    // HttpRequestException, so the catches below let it pass unchanged.
                    throw new ConnectionException($"{method} {url} answered {(int)response.StatusCode}",
                        new ConnectionResult
                        {
                            ResponseCode = response.StatusCode,
                            Content = System.Text.Encoding.UTF8.GetString(payload)
                        });
                }

                return new RequestResult(new MemoryStream(payload), response.StatusCode);
            }
            catch (OperationCanceledException e) when (timeout.IsCancellationRequested
                                                       && token?.IsCancellationRequested != true)
            {
                // Chosen only when the timeout fired and the caller's token did not; a missing
                // caller token counts as not cancelled. The result reports 408 RequestTimeout.
                throw new ConnectionException($"{method} {url} timed out",
                    new ConnectionResult { ResponseCode = HttpStatusCode.RequestTimeout },
                    RequestCancelReason.Timeout, e);
            }
            catch (OperationCanceledException e)
            {
                // Any other cancellation counts as manual, including both tokens firing together.
                throw new ConnectionException($"{method} {url} was cancelled", null, RequestCancelReason.Manual, e);
            }
            catch (HttpRequestException e)
            {
                // Network-level failures carry no ConnectionResult, only the inner exception and
                // its message.
                throw new ConnectionException($"{method} {url} failed: {e.Message}", null,
                    RequestCancelReason.ConnectionFailed, e);
            }
        }

        /// <summary>
        /// Releases the shared client and then the handler, including a handler passed in by the
        /// caller.
        /// </summary>
        public void Dispose()
        {
            _client.Dispose();
            HttpHandler.Dispose();
        }
    }
}
