/*
 * Keeps each field of a player as an entry in the key store inherited from DependencyObject. Every
 * property except chip calls GET with its key and a default and calls SET with the same key. A key
 * that was never set reads as that default. Setting through these properties stores the value
 * boxed as the property's own type, which keeps the unboxing casts in the getters valid.
 */
using System.Collections;
using UnityEngine;
using obtarix.framework.data;

namespace Cyrador.Game {
    /// <summary>
    /// The signed-in player (HallInfo.instance.player) or a player seated at the table.
    /// Every value lives in the DependencyObject key store, so bindings on golds, stones, jjtimes,
    /// vip, seniorVip and MainTexture see each change.
    /// </summary>
    public class Player : DependencyObject
    {
        public Player() {

        }

        public int uid {
            // Reads 0 until a uid has been set.
            get { return (int)GET("uid", 0); }
            set { SET("uid", value); }
        }

        public string username {
            get { return (string)GET("username", ""); }
            set { SET("username", value); }
        }

        public string nickname {
            get { return (string)GET("nickname", ""); }
            set { SET("nickname", value); }
        }

        public long golds {   //筹码
            // The default must be 0L: unboxing an object to long needs a boxed long, and a boxed
            // int 0 would throw InvalidCastException.
            get { return (long)GET("golds", 0L); }
            set { SET("golds", value); }
        }

        // 房间里用的筹码就是golds: chip reads and writes the same value.
        public long chip {
            // chip has no key of its own, so reading or writing it goes through the "golds" entry
            // and raises that key's change.
            get { return golds; }
            set { golds = value; }
        }

        public long stones {  //宝石
            get { return (long)GET("stones", 0L); }
            set { SET("stones", value); }
        }

        public long bank {    //银行存款
            get { return (long)GET("bank", 0L); }
            set { SET("bank", value); }
        }

        public int vip {
            get { return (int)GET("vip", 0); }
            set { SET("vip", value); }
        }

        public int seniorVip {
            get { return (int)GET("seniorVip", 0); }
            set { SET("seniorVip", value); }
        }

        public int level {
            // Unlike the other counters, level reads 1 when unset.
            get { return (int)GET("level", 1); }
            set { SET("level", value); }
        }

        public int jjtimes {
            get { return (int)GET("jjtimes", 0); }
            set { SET("jjtimes", value); }
        }

        public int charms {
            get { return (int)GET("charms", 0); }
            set { SET("charms", value); }
        }

        // 座位号: 0 to 5 at the table, -1 when not seated.
        public int pos {
            // The -1 default makes a player object that was never seated read as not seated.
            get { return (int)GET("pos", -1); }
            set { SET("pos", value); }
        }

        // 头像, null until it has been downloaded.
        public Texture MainTexture {
            // A null default casts to Texture without error, so callers must check for null.
            get { return (Texture)GET("MainTexture", null); }
            set { SET("MainTexture", value); }
        }

        public int TcardNum {
            get { return (int)GET("TcardNum", 0); }
            set { SET("TcardNum", value); }
        }

        //转盘信息
        public int turn_plate {
            get { return (int)GET("turn_plate", 0); }
            set { SET("turn_plate", value); }
        }

        public int turn_stones {
            get { return (int)GET("turn_stones", 0); }
            set { SET("turn_stones", value); }
        }

        public int room_type {
            get { return (int)GET("room_type", 0); }
            set { SET("room_type", value); }
        }

        public ArrayList roomtype {
            // Unset ArrayList entries read as null, not as an empty list.
            get { return (ArrayList)GET("roomtype", null); }
            set { SET("roomtype", value); }
        }

        public ArrayList product {
            get { return (ArrayList)GET("product", null); }
            set { SET("product", value); }
        }

        // {start_time, end_time} entries; null until the turn-plate data has been read.
        public ArrayList activity_time {
            get { return (ArrayList)GET("activity_time", null); }
            set { SET("activity_time", value); }
        }

        public int show_agent {
            get { return (int)GET("show_agent", 0); }
            set { SET("show_agent", value); }
        }

        public int ActiveNew {
            get { return (int)GET("ActiveNew", 0); }
            set { SET("ActiveNew", value); }
        }

        public int viptusers {
            get { return (int)GET("viptusers", 0); }
            set { SET("viptusers", value); }
        }

        public string vipbonus {
            // vipbonus is stored as a string and reads "0" rather than an empty string when unset.
            get { return (string)GET("vipbonus", "0"); }
            set { SET("vipbonus", value); }
        }
    }
}
