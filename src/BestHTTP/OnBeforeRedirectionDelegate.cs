using System;

namespace BestHTTP
{
    /// <summary>
    /// Will be called before BestHTTP redirect to the new specified Uri. The response parameter will null if it's a redirection forced by the user, not because of a server response.
    /// If it returns true BestHTTP will do the redirection to the new server, if returns false BestHTTP will not redirect.
    /// </summary>
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
}
