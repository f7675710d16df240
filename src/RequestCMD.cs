/// <summary>
/// Commands passed to the host page; ordinals follow declaration order.
/// </summary>
public enum RequestCMD
{
    INVITEFRIENDS = 0,  //弹出邀请框
    INVITEFANS_GAME, //跳转到游戏里的的FanUrl
    INVITEFANS_WB,  //邀请加入微博
    SHOW_PAY, //弹出支付界面
    SHOW_FAN //再次弹出界面
}
