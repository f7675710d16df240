namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// Describes the EventSource's states
    /// </summary>
    public enum States
    {
        /// <summary>
        /// Initial state of the object.
        /// </summary>
        Initial,

        /// <summary>
        /// Trying to connect to the server.
        /// </summary>
        Connecting,

        /// <summary>
        /// Connection established to the server.
        /// </summary>
        Open,

        /// <summary>
        /// Waiting to try to reconnect to the server.
        /// </summary>
        Retrying,

        /// <summary>
        /// Closing the connection.
        /// </summary>
        Closing,

        /// <summary>
        /// Closed state.
        /// </summary>
        Closed
    }
}
