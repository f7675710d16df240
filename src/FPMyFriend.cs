/*
 * Holds one friend entry as string-keyed values in a DependencyObject; each property reads its key
 * through GET and writes it through SET under the same name.
 */
using obtarix.framework.data;
	
/// <summary>
/// Friend record stored as keyed values. Every getter defaults to an empty string when the
/// key is unset.
/// </summary>
public class FPMyFriend : DependencyObject {

        /**
         * 用户ID
         */
		
		public string uid
{
	get {
		// Because the fallback is empty rather than null, string methods can be called on an unset
		// uid without a null check.
		return (string)this.GET("uid", "");
	}
	set {
		this.SET("uid", value);
	}
		}
		
		public string fbid
{
	get {
		return (string)this.GET("fbid", "");
	}
	set {
		this.SET("fbid", value);
	}
		}
		
		public string dateline
{
	get {
		return (string)this.GET("dateline", "");
	}
	set {
		this.SET("dateline", value);
	}
		}
		
		public string state
{
	get {
		return (string)this.GET("state", "");
	}
	set {
		this.SET("state", value);
	}
		}
		
		public string sex
{
	get {
		return (string)this.GET("sex", "");
	}
	set {
		this.SET("sex", value);
	}
		}
		
		public string username
{
	get {
		return (string)this.GET("username", "");
	}
	set {
		this.SET("username", value);
	}
		}
		
		public string nickname
{
	get {
		return (string)this.GET("nickname", "");
	}
	set {
		this.SET("nickname", value);
	}
		}
		
		public string golds
{
	get {
		// golds and level are plain strings here and are empty, not "0", when unset, so code that
		// parses them must handle an empty value.
		return (string)this.GET("golds", "");
	}
	set {
		this.SET("golds", value);
	}
		}

        public string level
        {
            get
            {
                return (string)this.GET("level", "");
            }
            set
            {
                this.SET("level", value);
            }
        }

        /**
         * 平台id
         */
		
		public string pid
{
	get {
		return (string)this.GET("pid", "");
	}
	set {
		this.SET("pid", value);
	}
		}
		
		public string logindate
{
	get {
		return (string)this.GET("logindate", "");
	}
	set {
		this.SET("logindate", value);
	}
		}
	}
