/// <summary>
/// Feed event ids with implicit numbering: FEED_BANKER is 1, the explicit 2 continues the sequence
/// unchanged, and the last member, FEED_IS_FAN, is 24.
/// </summary>
public enum FeedNO {    
    FEED_FIRST_LOGIN = 0,//首次登陆
    
    FEED_BANKER,//上庄、

    FEED_BANKER_TWENTY = 2,//庄家无忧（20局）
    
    FEED_WIN_FIRST,//第一局赢

    FEED_WIN_LEOPARD,//豹子赢

    FEED_DAY_LOGIN,//每日首次登录

    FEED_WIN_AA,

    FEED_WIN_KK,

    FEED_WIN_QQ,

    FEED_WIN_JJ,

    FEED_WIN_1010,

    FEED_WIN_99,

    FEED_WIN_88,

    FEED_WIN_77,

    FEED_WIN_66,

    FEED_WIN_55,

    FEED_WIN_44,

    FEED_WIN_33,

    FEED_WIN_22,

    FEED_WIN_9,

    FEED_WIN_8,

    FEED_WIN_7,

    FEED_DAY_SIGN,//签到

    FEED_SEND_CHIP,//赠送筹码

    FEED_IS_FAN,//加群（公众平台）
};
