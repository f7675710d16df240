namespace BestHTTP.Authentication
{
    /// <summary>
    /// Represents the authentication methods that current version of the plugin can handle.
    /// </summary>
    public enum AuthenticationTypes
    {
        /// <summary>
        /// Unknown until a challenge names Basic or Digest.
        /// </summary>
        Unknown,
        Basic,
        Digest
    }
}
