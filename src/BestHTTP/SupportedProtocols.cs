namespace BestHTTP
{
    /// <summary>
    /// Describes a protocol what the clients must understand in an Upgrade response. (RFC 7230, Section 6.7.)
    /// </summary>
    public enum SupportedProtocols
    {
        /// <summary>
        /// Stays Unknown unless the response names a protocol.
        /// </summary>
        Unknown,

        /// <summary>
        /// HTTP 1.0 or 1.1
        /// </summary>
        HTTP,

        /// <summary>
        /// IETF's WebSocket protocol (RFC 6455)
        /// </summary>
        WebSocket,

        /// <summary>
        /// (Point 4.) At any other time, if the "Upgrade" header field is received and the client did not request an upgrade, it MUST ignore the header field.
        /// </summary>
        ServerSentEvents
    }
}
