/*
 * Holds one friend-card record as string-keyed values in a DependencyObject. Each property reads
 * its key through GET, with a fallback default, and writes it through SET under the same key.
 * Counts such as golds, level, rank, rounds, wins, vip and seniorVip are kept as strings that
 * default to "0". Text fields default to null or empty, friendsbonus and saler are ints, and
 * texture keeps a Unity texture in the same store as the data.
 */
using obtarix.framework.data;
using UnityEngine;
	
public class FPCardFrInfo : DependencyObject
{
		
		public string uid
{
	get {
		// With no value stored, uid comes back null rather than empty, so callers that compare or
		// concatenate it must allow for null.
		return (string)this.GET("uid", null);
	}
	set {
		this.SET("uid", value);
	}
		}
		
		public string golds
{
	get {
		// golds defaults to the string "0", so code that parses it gets a number-shaped value even
		// when the key was never set.
		return (string)this.GET("golds", "0");
	}
	set {
		this.SET("golds", value);
	}
		}

        public string level
        {
            get
            {
                return (string)this.GET("level", "0");
            }
            set
            {
                this.SET("level", value);
            }
        }

        public string username
{
	get {
		return (string)this.GET("username", string.Empty);
	}
	set {
		this.SET("username", value);
	}
		}
		
		public string sex
{
	get {
		return (string)this.GET("sex", null);
	}
	set {
		this.SET("sex", value);
	}
		}
		
		public string name
{
	get {
		return (string)this.GET("name", string.Empty);
	}
	set {
		this.SET("name", value);
	}
		}
		
		public string avatar
{
	get {
		return (string)this.GET("avatar", null);
	}
	set {
		this.SET("avatar", value);
	}
		}
		
		public string logindate
{
	get {
		return (string)this.GET("logindate", null);
	}
	set {
		this.SET("logindate", value);
	}
		}
		
		public string pid
{
	get {
		return (string)this.GET("pid", null);
	}
	set {
		this.SET("pid", value);
	}
		}
		
		public int friendsbonus
{
	get {
		// The stored object is cast straight to int, so the value under "friendsbonus" must be a
		// boxed int; the int-typed setter and the 0 default both keep it that way.
		return (int)this.GET("friendsbonus", 0);
	}
	set {
		this.SET("friendsbonus", value);
	}
		}
		
		public string fbid
{
	get {
		return (string)this.GET("fbid", null);
	}
	set {
		this.SET("fbid", value);
	}
		}
		
		public string dateline
{
	get {
		return (string)this.GET("dateline", null);
	}
	set {
		this.SET("dateline", value);
	}
		}
		
		public string state
{
	get {
		return (string)this.GET("state", null);
	}
	set {
		this.SET("state", value);
	}
		}
		
		public string rank
{
	get {
		return (string)this.GET("rank", "0");
	}
	set {
		this.SET("rank", value);
	}
		}
		
		public string rounds
{
	get {
		return (string)this.GET("rounds", "0");
	}
	set {
		this.SET("rounds", value);
	}
		}
		
		public string wins
{
	get {
		return (string)this.GET("wins", "0");
	}
	set {
		this.SET("wins", value);
	}
		}

        public int saler
        {
            get
            {
                // saler follows the same int rule as friendsbonus: the value under this key must
                // stay a boxed int for the cast to succeed.
                return (int)this.GET("saler", 0);
            }
            set
            {
                this.SET("saler", value);
            }
        }

        public string seniorVip
{
	get {
		return (string)this.GET("seniorVip", "0");
	}
	set {
		this.SET("seniorVip", value);
	}
		}
		
		public string sign
{
	get {
		return (string)this.GET("sign", string.Empty);
	}
	set {
		this.SET("sign", value);
	}
		}
		
		public string vip
{
	get {
		return (string)this.GET("vip", "0");
	}
	set {
		this.SET("vip", value);
	}
		}
		
		public UnityEngine.Texture texture
{
	get {
		// This property keeps a Unity object, not parsed text, in the same keyed store, and it
		// reads null until some code assigns a texture.
		return (UnityEngine.Texture)this.GET("texture", null);
	}
	set {
		this.SET("texture", value);
	}
		}
	}
