/*
 * Holds one friend's profile as named values in the DependencyObject store rather than in fields.
 * Every getter calls GET with its key and a fallback value, and every setter calls SET with the
 * same key, so the two key strings must match. Only name and nickname change their input,
 * url-decoding it before it is stored. The store hands back object, so each getter casts to the
 * property's type, and the type written must match the type read.
 */
using UnityEngine;
using obtarix.framework.data;

namespace Cyrador.Game {
    public class FriendInfo : DependencyObject
    {
        /// <summary>
        /// Sets nothing itself; each property shows its fallback until its setter has run.
        /// </summary>
        public FriendInfo() {

        }

        public string homeurl  {

            get {

                // A reference cast: a stored string or null passes through, and any other type
                // stored under this key throws.
                return (string)GET("homeurl","");

            }

            set {

                this.SET("homeurl", value);

            } 
        
        }

        public int logindate {

            get {

                // Unboxing with (int) needs a boxed int exactly. A long or string stored under
                // "logindate" would throw InvalidCastException, so values should go in through
                // this setter, which stores an int.
                return (int)GET("logindate", 0);

            }

            set {

                this.SET("logindate", value);

            }

        }

        public int seatNum {

            get {

                return (int)GET("seatNum", 0);

            }

            set {

                this.SET("seatNum", value);

            
            }

        }

        public string headImageUrl {

            get {

                return (string)GET("headImageUrl", "");

            }

            set {

                this.SET("headImageUrl", value);

            }

        }

        public string username {
            
            get {
                
                return (string)GET("username", "");
                
            }
            
            set {
                
                this.SET("username", value);
                
            } 
            
        }

        /// <summary>
        /// Unlike most properties, the fallback here and in nickname is an empty string rather than
        /// a number or flag.
        /// </summary>
        public string name {  //真实姓名
            
            get {
                
                return (string)GET("name","");
                
            }
            
            set {

                // Callers pass the encoded form; the getter returns whatever StringTools.urlDecode
                // produced. Assigning the getter's output back runs it through the decoder a
                // second time.
                value = StringTools.urlDecode(value);
                
                this.SET("name", value);
                
            } 
            
        }
        
        /// <summary>
        /// The id is kept as a string with fallback "0", while uid below is an int with fallback 0.
        /// </summary>
        public string pid { 
            
            get {
                
                return (string)GET("pid","0");
                
            }
            
            set {
                
                this.SET("pid",value);

            } 
            
        }
        
        public int uid { //ID
            
            get {
                
                return (int)GET("uid",0);
                
            }
            
            set {

                this.SET("uid",value);
                
            } 
            
        }
        
        public string sex { 
            
            get {
                
                // Falls back to "m" when nothing has been stored, not to an empty string.
                return (string)GET("sex","m");
                
            }
            
            set {
                
                this.SET("sex",value);
                
            } 
            
        }
        
        public long chip { 
            
            get {
                
                // The 0L matters: the fallback is unboxed as long, and a boxed int 0 would make
                // this cast throw.
                return (long)GET("chip",0L);
                
            }
            
            set {
                
                this.SET("chip",value);
                
            } 
            
        }
        
        public int chipRank {
            
            get {
                
                return (int)GET("chipRank", 0);
                
            }
            
            set {
                
                this.SET("chipRank",value);
                
            }
            
        }
        
        public int exps {
            
            get {
                
                return (int)GET("exps",0);
                
            }
            
            set {
                
                this.SET("exps",value);
                
            }
            
        }
        
        
        public string rank {
            
            get {
                
                // Rank and level are strings; level falls back to "1" rather than "0".
                return (string)GET("rank","0");
                
            }
            
            set {
                
                this.SET("rank",value);
                
            } 
            
        }
        
        
        public string level {
            
            get {
                
                return (string)GET("level","1");
                
            }
            
            set {
                
                this.SET("level",value);
                
            }
            
            
        }
        
        public int levelRank {
            
            get {

                // levelRank and chipRank are ints, unlike the string rank and level.
                return (int)GET("levelRank",0);
                
            }
            
            set {
                
                this.SET("levelRank", value);
                
            }
            
        }
        
        
        public string vip {
            
            get {
                
                return (string)GET("vip","0");
                
            }
            
            set {
                
                this.SET("vip",value);
                
            }
            
        }
        
        public int usercp {
            
            get {
                
                return (int)GET("usercp",0);
                
            }
            
            set {
                
                this.SET("usercp",value);
                
            }
            
        }
        
        public int tableid {
            
            get {
                
                return (int)GET("tableid",0);
                
            }
            
            set {
                
                this.SET("tableid",value);
                
            }
            
        }
        
        public string roomid {
            
            get {
                
                return (string)GET("roomid","0");
                
            }
            
            set {
                
                this.SET("roomid",value);
                
            }
            
        }
        
        public int friendsbonus {
            
            get {
                
                return (int)GET("friendsbonus",0);
                
            }
            
            set {
                
                this.SET("friendsbonus",value);
                
            }
            
        } 
        
        
        //送好友Bonus count
        public int friendsbonus_send {
            
            get {
                
                // Kept under its own key, separate from friendsbonus.
                return (int)GET("friendsbonus_send",0);
                
            }
            
            set {
                
                this.SET("friendsbonus_send",value);
                
            }
            
        } 
        
        public bool isQQfriend {
            
            get {
                
                // Unboxed as bool, so only a stored bool or the false fallback is valid here.
                return (bool)GET("isQQfriend",false);
                
            }
            
            set {
                
                this.SET("isQQfriend",value);
                
            }
            
        } 
        
        
        public long golds {   //金币
            
            get {
                
                // Like chip, the fallback must be 0L for the long unboxing to succeed.
                return (long)GET("golds",0L);
                
            }
            
            set {
                
                this.SET("golds",value);
                
            }
            
        }
        
        public string rounds {
            
            get {
                
                // Rounds and wins are stored as strings with "0" as the fallback.
                return (string)GET("rounds","0");
                
            }
            
            set {
                
                this.SET("rounds",value);
                
            }
            
        }
        
        public string wins {
            
            get {
                
                return (string)GET("wins","0");
                
            }
            
            set {
                
                this.SET("wins",value);
                
            }
            
        }
        
        public int saler {    //推荐人员UID
            
            get {
                
                // An int id with fallback 0.
                return (int)GET("saler",0);
                
            }
            
            set {
                
                this.SET("saler",value);
                
            }
            
        }

        public string seniorVip {
            
            get {
                
                return (string)GET("seniorVip","0");
                
            }
            
            set {
                
                this.SET("seniorVip",value);
                
            }
            
        }


        public string sign {
            
            get {
                
                return (string)GET("sign","");
                
            }
            
            set {
                
                this.SET("sign",value);
                
            }
            
        }
        
        public Texture texture {
            // Falls back to null, and the reference cast lets null through, so a texture that was
            // never set reads as null instead of throwing.
            get { return (Texture) GET("texture", null); }
            set { SET("texture", value); }
        }
        public int liked {
            get { return (int) GET("liked", 0); }
            set { SET("liked", value); }
        }

        public string nickname {
            
            get {
                
                return (string)GET("nickname","");
                
            }
            
            set {

                // Decoded the same way as name before storing.
                value = StringTools.urlDecode(value);
                
                this.SET("nickname",value);
                
            }
            
        }

        public long changes { 
            get { return (long)GET("changes", 0L); } 
            // base.SET reaches the same method as this.SET elsewhere, since FriendInfo does not
            // override SET.
            set { base.SET("changes", value); }
        }
    }

}
