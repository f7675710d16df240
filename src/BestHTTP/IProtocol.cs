namespace BestHTTP
{
    /// <summary>
    /// A protocol that takes over a connection and is driven by the plugin's event handling.
    /// </summary>
    public interface IProtocol
    {
        /// <summary>
        /// Once this is true the protocol stops being driven.
        /// </summary>
        bool IsClosed { get; }

        void HandleEvents();
    }
}
