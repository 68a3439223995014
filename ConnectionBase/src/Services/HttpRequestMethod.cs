namespace ConnectionBase.Services
{
    /// <summary>
    /// HTTP request method.
    /// </summary>
    public enum HttpRequestMethod
    {
        /// <summary>
        /// GET method.
        /// </summary>
        Get = 0,

        /// <summary>
        /// POST method.
        /// </summary>
        Post,

        /// <summary>
        /// PUT method.
        /// </summary>
        Put,

        /// <summary>
        /// DELETE method.
        /// </summary>
        Delete,

        /// <summary>
        /// HEAD method.
        /// </summary>
        Head,

        /// <summary>
        /// OPTIONS method.
        /// </summary>
        Options,

        /// <summary>
        /// PATCH method.
        /// </summary>
        Patch
    }
}
