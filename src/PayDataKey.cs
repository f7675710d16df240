/// <summary>
/// Key strings for payment request and result fields such as product, price, notify and confirm
/// URIs, user ids, order and pay type. Most keys equal the lower-case field name. However,
/// PLATFORM_USER_ID and PLATFORM_USER_NAME map to pf_user_id and pf_user_name, CONFRIM_URI maps to
/// confirm_uri, EXCHAGE_RATE maps to exchange_rate and MESSAGE maps to msg, so look up the string,
/// not the field name.
/// </summary>
public struct PayDataKey
{
    public const string PRODUCT_NAME = "product_name";     // 产品(道具)名称
    public const string PRODUCT_ID = "product_id";         // 产品(道具)ID
    public const string PRODUCT_ICON = "product_icon";     // 产品(道具)图标地址
    public const string PRICE = "price";                   // 产品(道具)价格
    public const string NOTIFY_URI = "notify_uri";         // 官方服务器通知接口地址
    public const string CONFRIM_URI = "confirm_uri";       // 游戏服务器校验接口地址
    public const string APP_USER_ID = "app_user_id";       // 第三方平台用户ID
    public const string APP_USER_NAME = "app_user_name";   // 第三方平台用户名称
    public const string PLATFORM_USER_ID = "pf_user_id";   // 官方平台用户ID
    public const string PLATFORM_USER_NAME = "pf_user_name";// 官方平台用户名称
    public const string PLATFORM = "platform";             // 平台ID
    public const string DESCRIPTION = "description";       // 描述信息
    public const string ORDER_ID = "order_id";             // 订单号
    public const string EXCHAGE_RATE = "exchange_rate";    // 兑换比率
    public const string EXTRA_DATA = "extra_data";         // 额外数据
    public const string PAY_CODE = "pay_code";             // 支付点代码
    public const string PAY_TYPE = "pay_type";             // 支付类型
    
    public const string MESSAGE = "msg";                   // UI提示消息
}
