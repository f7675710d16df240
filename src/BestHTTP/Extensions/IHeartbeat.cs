using System;

namespace BestHTTP.Extensions
{
    /// <summary>
    /// Simple heart-beat to drive time-based operation that can't rely on MonoBehaviours.
    /// </summary>
    public interface IHeartbeat
    {
        /// <param name="dif">Real time elapsed since the last call</param>
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
