using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Cyrador.Game {
    /// <summary>
    /// The session's shared state — the player, the room list and the current room, the
    /// online list from the chat server, the red-dot counts and the server clock.
    /// </summary>
    public class HallInfo
    {
        public static HallInfo instance = new HallInfo();

        public Player player = new Player();
        public List<RoomInfo> roomlist = new List<RoomInfo>();
        public RoomInfo currentRoomInfo;
        public Dictionary<int, NChatInfo> onlineListSort = new Dictionary<int, NChatInfo>();
        public PointInfo pointInfo = new PointInfo();
        // 四小时宝箱 {time, seq, idx{timelen, bonus}}, from the server.
        public Hashtable fourhour;
        // 购买的特殊表情 (pid, deadline).
        public BetterList<SmileObj> smileArr = new BetterList<SmileObj>();

        private int _systime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        private readonly Stopwatch sinceSystime = Stopwatch.StartNew();

        /// <summary>
        /// Server time in unix seconds. It runs on by one each second from the value the server
        /// last sent, so the countdowns that re-read it keep going.
        /// </summary>
        public int systime {
            get { return _systime + (int)(sinceSystime.ElapsedMilliseconds / 1000); }
            set {
                _systime = value;
                sinceSystime.Restart();
            }
        }
    }
}
