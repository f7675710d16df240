/*
 * Four form encodings to choose from; Automatic comes first, so it is the default value 0.
 */
namespace BestHTTP.Forms
{
    public enum HTTPFormUsage
    {
        Automatic, 
        UrlEncoded,
        Multipart,
        Unity
    }
}
