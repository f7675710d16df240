using obtarix.framework.data;
	
/// <summary>
/// Friend record stored as keyed values. Every getter defaults to the integer 0, so reading an
/// unset key casts a boxed int to string and throws.
/// </summary>
public class FPMyFriend : DependencyObject {

        /**
         * 用户ID
         */
		
		public string uid
{
	get {
		return (string)this.GET("uid", 0);
	}
	set {
		this.SET("uid", value);
	}
		}
		
		public string fbid
{
	get {
		return (string)this.GET("fbid", 0);
	}
	set {
		this.SET("fbid", value);
	}
		}
		
		public string dateline
{
	get {
		return (string)this.GET("dateline", 0);
	}
	set {
		this.SET("dateline", value);
	}
		}
		
		public string state
{
	get {
		return (string)this.GET("state", 0);
	}
	set {
		this.SET("state", value);
	}
		}
		
		public string sex
{
	get {
		return (string)this.GET("sex", 0);
	}
	set {
		this.SET("sex", value);
	}
		}
		
		public string username
{
	get {
		return (string)this.GET("username", 0);
	}
	set {
		this.SET("username", value);
	}
		}
		
		public string nickname
{
	get {
		return (string)this.GET("nickname", 0);
	}
	set {
		this.SET("nickname", value);
	}
		}
		
		public string golds
{
	get {
		return (string)this.GET("golds", 0);
	}
	set {
		this.SET("golds", value);
	}
		}

        public string level
        {
            get
            {
                return (string)this.GET("level", 0);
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
		return (string)this.GET("pid", 0);
	}
	set {
		this.SET("pid", value);
	}
		}
		
		public string logindate
{
	get {
		return (string)this.GET("logindate", 0);
	}
	set {
		this.SET("logindate", value);
	}
		}
	}
