using System;
using System.Net;
using ConnectionBase.Services;

namespace ConnectionBase.Exceptions
{
    /// <summary>
    /// A request that did not give a successful answer: the server's status, or RequestTimeout
    /// for a timed-out request, stands in Result.ResponseCode; Reason tells why a request
    /// ended without an answer.
    /// </summary>
    public class ConnectionException : Exception
    {
        public ConnectionException(string message, ConnectionResult result,
            RequestCancelReason reason = RequestCancelReason.None, Exception innerException = null)
            : base(message, innerException)
        {
            Result = result;
            Reason = reason;
        }

        /// <summary>
        /// What came back; null when nothing came back at all.
        /// </summary>
        public ConnectionResult Result { get; }

        public RequestCancelReason Reason { get; }
    }

    /// <summary>
    /// The status and the body of a failed answer.
    /// </summary>
    public class ConnectionResult
    {
        public HttpStatusCode ResponseCode { get; set; }

        public string Content { get; set; }
    }
}
