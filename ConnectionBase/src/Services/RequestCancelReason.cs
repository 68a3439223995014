namespace ConnectionBase.Services
{
    /// <summary>
    /// Reasons for request's cancelation.
    /// </summary>
    public enum RequestCancelReason
    {
        /// <summary>
        /// No reason.
        /// </summary>
        None = 0,

        /// <summary>
        /// Unable to connect to server.
        /// </summary>
        ConnectionFailed,

        /// <summary>
        /// Cancelation timeout reached.
        /// </summary>
        Timeout,

        /// <summary>
        /// Request was manualy cancelled.
        /// </summary>
        Manual
    }
}
