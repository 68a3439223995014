using System.IO;
using System.Net;

namespace ConnectionBase.Services
{
    /// <summary>
    /// Request result with payload stream.
    /// </summary>
    public class RequestResult
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public RequestResult()
        {

        }

        /// <summary>
        /// Constructor with stream initialization.
        /// </summary>
        public RequestResult(Stream stream, HttpStatusCode statusCode)
        {
            // The stream is stored as given, with no null check, and this class is not disposable,
            // so whoever reads the result must dispose the stream.
            Stream = stream;
            // The status code is kept alongside the stream so callers can check success before
            // reading the payload.
            StatusCode = statusCode;
        }

        /// <summary>
        /// Http status code
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// Response stream
        /// </summary>
        public Stream Stream { get; set; }
    }
}
