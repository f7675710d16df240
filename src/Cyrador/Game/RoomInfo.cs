/*
 * Keeps one hall room's settings and live counts as keyed values in the DependencyObject store.
 * Each getter returns a fixed default until its key is set: -1 for the ids and limits, and 0 for
 * onlineNum, onlineNumStat, the bets and the pool. handleCoinsList expands coinsListStr into two
 * parallel lists, the chip values and their RoomData indices, which live outside the store.
 */
using System.Collections.Generic;
using obtarix.framework.data;

namespace Cyrador.Game {
    /// <summary>
    /// One room (table type) of the hall list, filled by RoomData.analyzeChannelInfo. The twin of
    /// ChannelInfo, but kept in the key store so that hall rows can bind to it. Counts and limits
    /// that are unknown read -1, as in ChannelInfo.
    /// </summary>
    public class RoomInfo : DependencyObject
    {
        /// <summary>
        /// Only handleCoinsList fills these two lists, and it appends to both in step, so entry k
        /// of coinsIndexList is the RoomData index of entry k of coinsList. Nothing here clears
        /// them, so a second call adds the chips again.
        /// </summary>
        public List<int> coinsIndexList = new List<int>();
        public List<long> coinsList = new List<long>();

        public RoomInfo() {

        }

        public string id {  //roomtype+index+rid+tableid
            get { return (string)GET("id", null); }
            set { SET("id", value); }
        }

        public string roomid {
            get { return (string)GET("roomid", null); }
            set { SET("roomid", value); }
        }

        public string tableName {
            get { return (string)GET("tableName", null); }
            set { SET("tableName", value); }
        }

        public string baseChip {
            get { return (string)GET("baseChip", null); }
            set { SET("baseChip", value); }
        }

        public string coinsListStr {
            get { return (string)GET("coinsListStr", null); }
            set { SET("coinsListStr", value); }
        }

        public int tableid {
            // Each getter unboxes what GET returns, so a value stored under its key must be a
            // boxed int. tableid reads -1 until it is assigned.
            get { return (int)GET("tableid", -1); }
            set { SET("tableid", value); }
        }

        public int roomidx {
            get { return (int)GET("roomidx", 0); }
            set { SET("roomidx", value); }
        }

        public int rid {
            get { return (int)GET("rid", -1); }
            set { SET("rid", value); }
        }

        public int type {   //index
            get { return (int)GET("type", -1); }
            set { SET("type", value); }
        }

        public int roomtype {
            get { return (int)GET("roomtype", 0); }
            set { SET("roomtype", value); }
        }

        public int onlineMaxNum {  //房间人数上限
            get { return (int)GET("onlineMaxNum", -1); }
            set { SET("onlineMaxNum", value); }
        }

        public int maxBanker {  //房间排庄人数
            get { return (int)GET("maxBanker", -1); }
            set { SET("maxBanker", value); }
        }

        public int minbosscoin {  //庄家携带
            get { return (int)GET("minbosscoin", 0); }
            set { SET("minbosscoin", value); }
        }

        public int LessBet {
            get { return (int)GET("LessBet", 0); }
            set { SET("LessBet", value); }
        }

        public int MaxBet {
            get { return (int)GET("MaxBet", 0); }
            set { SET("MaxBet", value); }
        }

        public int betLeast {  //最小带入
            get { return (int)GET("betLeast", -1); }
            set { SET("betLeast", value); }
        }

        public int minBringChip {  //携带下限
            get { return (int)GET("minBringChip", -1); }
            set { SET("minBringChip", value); }
        }

        public int maxBringChip {  //携带上限
            get { return (int)GET("maxBringChip", -1); }
            set { SET("maxBringChip", value); }
        }

        public int onlineNum {
            get { return (int)GET("onlineNum", 0); }
            set { SET("onlineNum", value); }
        }

        public int onlineNumStat {
            get { return (int)GET("onlineNumStat", 0); }
            set { SET("onlineNumStat", value); }
        }

        public bool onlineNumByChatUpdate {
            get { return (bool)GET("onlineNumByChatUpdate", false); }
            set { SET("onlineNumByChatUpdate", value); }
        }

        public long lchip {  //彩池
            // The default is written 0L because a boxed int cannot be unboxed as long. A plain 0
            // here would throw InvalidCastException while the key is unset.
            get { return (long)GET("lchip", 0L); }
            set { SET("lchip", value); }
        }

        /// <summary>
        /// As ChannelInfo.handleCoinsList: splits coinsListStr on '|' and appends each chip with
        /// its index in RoomData.coinsList (-1 when absent).
        /// </summary>
        public void handleCoinsList() {
            // coinsListStr reads null until it is set, and Split on null throws, so it must be
            // assigned before this call.
            string[] tmpArr = coinsListStr.Split('|');
            for (int j = 0; j < tmpArr.Length; j++) {
                // Each piece must parse as a long, so an empty piece from a doubled or trailing
                // '|' throws FormatException. For example, "100|500|1000" appends 100, 500 and
                // 1000.
                long tmpLong = long.Parse(tmpArr[j]);
                this.coinsList.Add(tmpLong);
                this.coinsIndexList.Add(RoomData.getCoinIndex(tmpLong));
            }
        }
    }
}
