using System;

namespace BestHTTP.WebSocket.Frames
{
    public interface IWebSocketFrameWriter
    {
        /// <summary>
        /// Frame opcode that goes in the header.
        /// </summary>
        WebSocketFrameTypes Type { get; }

        /// <summary>
        /// Returns with the data- or enum-encoded frame.
        /// </summary>
        byte[] Get();
    }
}
