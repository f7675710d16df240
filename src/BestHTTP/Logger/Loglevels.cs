using System;

namespace BestHTTP.Logger
{
    /// <summary>
    /// Defines the different logging types used in the plugin.
    /// </summary>
    public enum Loglevels
    {
        /// <summary>
        /// Ordered by severity; a level lets through itself and every level after it, and None lets
        /// nothing through.
        /// </summary>
        All,
        Information,
        Warning,
        Error,
        Exception,
        None
    }
}
