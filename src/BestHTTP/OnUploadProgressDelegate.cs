using System;

namespace BestHTTP
{
    /// <summary>
    /// Delegate called every time when data successfully sent to the server.
    /// </summary>
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);
}
