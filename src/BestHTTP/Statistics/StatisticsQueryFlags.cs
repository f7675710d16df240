using System;

namespace BestHTTP.Statistics
{
    /// <summary>
    /// Bit flags: Connections is 1, Cache 2 and Cookies 4, so several can be OR-ed, e.g. 1 | 4 = 5.
    /// </summary>
    [Flags]
    public enum StatisticsQueryFlags : byte
    {
        /// <summary>
        /// Contains data related to ClientConnection and Connections instances.
        /// </summary>
        Connections = (1 << 0),

        /// <summary>
        /// Contains data related to internal first-level caching.
        /// </summary>
        Cache = (1 << 1),

        /// <summary>
        /// Contains data related to cookies.
        /// </summary>
        Cookies = (1 << 2),

        /// <summary>
        /// 0xFF sets all eight bits, so All also covers any flags added later.
        /// </summary>
        All = 0xFF
    }
}
