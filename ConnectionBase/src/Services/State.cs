namespace ConnectionBase.Services
{
    /// <summary>
    /// View model states.
    /// </summary>
    public enum State
    {
        /// <summary>
        /// State not initialised.
        /// </summary>
        NotInitialised = 0,

        /// <summary>
        /// State during initialisation.
        /// </summary>
        Initialising,

        /// <summary>
        /// Downloading data.
        /// </summary>
        Downloading,

        /// <summary>
        /// Everythig is processed successfuly.
        /// </summary>
        Downloaded,

        /// <summary>
        /// Stopping process.
        /// </summary>
        Stop,

        /// <summary>
        /// Time out reached while stopping.
        /// </summary>
        StopTimeout,

        /// <summary>
        /// Disposed.
        /// </summary>
        Dispose
    }
}
