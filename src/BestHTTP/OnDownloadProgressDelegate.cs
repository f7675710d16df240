using System;

namespace BestHTTP
{
    /// <summary>
    /// Delegate called every time new data downloaded and processed from the stream by the plugin.
    /// </summary>
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);
}
