// 分享类型
public enum ShareType
{
    /// <summary>
    /// Values are written out in full so they stay fixed even if entries move.
    /// </summary>
    SHARE_UNDEFINE = 0,             // 未定义
    SHARE_TO_FACEBOOK = 1,          // 分享到Facebook
    SHARE_TO_QQ = 2,                // 分享到QQ
    SHARE_TO_QZONE = 3,             // 分享到QQ空间 
    SHARE_TO_WECHAT = 4,            // 分享到微信朋友
    SHARE_TO_WECHAT_TIMELINE = 5,   // 分享到微信朋友圈 
    SHARE_TO_MAIL = 6,              // 分享到邮箱 
    SHARE_TO_CONTACTS = 7,          // 分享到手机通讯录
}
