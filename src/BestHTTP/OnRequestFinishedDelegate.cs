using System;

namespace BestHTTP
{
    /// <summary>
    /// Delegate that is called every time when a request is finished. That means the response might have some error code, but host is successfully connected and responded.
    /// So, this callback will not be called if an exception is occurred, request has bean timed out, aborted or unsupported http features has been encountered in the response etc. 
    /// </summary>
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
