using obtarix.framework.data;

namespace Cyrador.Game {
    /// <summary>
    /// The counts behind the hall's red dots (mail, props, activities). Bound by the
    /// panels that show them.
    /// </summary>
    public class PointInfo : DependencyObject
    {
        public int emailFriPointNum {  //好友邮件
            get { return (int)GET("emailFriPointNum", 0); }
            set { SET("emailFriPointNum", value); }
        }

        public int emailSysPointNum {  //系统邮件
            get { return (int)GET("emailSysPointNum", 0); }
            set { SET("emailSysPointNum", value); }
        }

        /// <summary>
        /// Stored on its own, not summed from the friend and system counts. HallMenu binds this key
        /// for the mail dot.
        /// </summary>
        public int emailAllPointNum {
            get { return (int)GET("emailAllPointNum", 0); }
            set { SET("emailAllPointNum", value); }
        }

        public int propPointNum {  //道具
            get { return (int)GET("propPointNum", 0); }
            set { SET("propPointNum", value); }
        }

        public int activePointNum {  //活动
            get { return (int)GET("activePointNum", 0); }
            set { SET("activePointNum", value); }
        }
    }
}
