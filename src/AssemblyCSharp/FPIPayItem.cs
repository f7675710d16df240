/*
 * Holds one purchasable item as a set of strings. Each value has a private field and a public
 * property that reads or writes that field directly, with no parsing, checking or defaulting.
 * Prices and counts therefore stay as text, and every value is null until it is set.
 */
namespace AssemblyCSharp {
	public class FPIPayItem {
		public FPIPayItem () {
		}
		
		/// <summary>
		/// These backing fields are touched only through the matching properties below. A setter
		/// stores whatever it is given, including null or an empty string.
		/// </summary>
		private string channel;
		private string request_url;
		private string callback_url;
		private string confirm_url;
		private string productId;
		private string payway;
		private string golds;
		private string stones;
		private string plan;
		private string bonusprops;
		private string bonusbank;
		private string omoney;
		private string money;
		private string rmoney;
		private string name;
		private string icon;
		private string purpose;
		/// <summary>
		/// Each property pairs with the lower-case field of the same name, so adding a value means
		/// adding both the field and its property.
		/// </summary>
		public string Channel{
			get{
				return channel;
			}
			set{
				channel = value;
			}
		}
		public string Request_url{
			get{
				return request_url;
			}
			set{
				request_url = value;
			}
		}
		public string Callback_url{
			get{
				return callback_url;
			}
			set{
				callback_url = value;
			}
		}
		public string Confirm_url{
			get{
				return confirm_url;
			}
			set{
				confirm_url = value;
			}
		}
		public string ProductId{
			get{
				return productId;
			}
			set{
				productId = value;
			}
		}
		public string Payway{
			get{
				return payway;
			}
			set{
				payway = value;
			}
		}
		public string Golds{
			get{
				return golds;
			}
			set{
				golds = value;
			}
		}
		public string Stones{
			get{
				return stones;
			}
			set{
				stones = value;
			}
		}
		public string Plan{
			get{
				return plan;
			}
			set{
				plan = value;
			}
		}
		public string Bonusprops{
			get{
				return bonusprops;
			}
			set{
				bonusprops = value;
			}
		}
		public string Bonusbank{
			get{
				return bonusbank;
			}
			set{
				bonusbank = value;
			}
		}
		public string Omoney{
			get{
				return omoney;
			}
			set{
				omoney = value;
			}
		}
		public string Money{
			get{
				return money;
			}
			set{
				money = value;
			}
		}
		public string Rmoney{
			get{
				return rmoney;
			}
			set{
				rmoney = value;
			}
		}
		public string Name{
			get{
				return name;
			}
			set{
				name = value;
			}
		}
		public string Icon{
			get{
				return icon;
			}
			set{
				icon = value;
			}
		}
		public string Purpose{
			get{
				return purpose;
			}
			set{
				purpose = value;
			}
		}
	}
}
