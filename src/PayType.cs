/// <summary>
/// Pay-type strings, all prefixed pt_, sent under the key pay_type, which matches
/// PayDataKey.PAY_TYPE.
/// </summary>
public struct PayType
{
    // unity3d传值key
    public const string KEY_FOR_PAY_TYPE = "pay_type";

    // 支付类型--移动MM
    public const string PAY_TYPE_CHINA_MM = "pt_china_mm";
    // 支付类型--联通
    public const string PAY_TYPE_CHINA_UNICOM = "pt_china_unicom";
    // 支付类型--电信
    public const string PAY_TYPE_CHINA_TELECOM = "pt_china_teltcom";
    // 支付类型--支付宝
    public const string PAY_TYPE_ALIPAY = "pt_alipay";
    // 未知支付类型
    public const string PAY_TYPE_UNKNOW = "pt_unknow";
}
