/// <summary>
/// Key strings for sharing: type, title, summary, target URL and image URL; only the two URL keys
/// lack the share_ prefix.
/// </summary>
public struct ShareDataKey
{
    // 分享类型
    public const string SHARE_TYPE = "share_type";

    // 标题
    public const string SHARE_TITLE = "share_title";

    // 简介
    public const string SHARE_SUMMARY = "share_summary";

    // 跳转到游戏显示的URL
    public const string SHARE_TARGET_URL = "target_url";

    // 图片URL(用于显示)
    public const string SHARE_IMAGE_URL = "image_url";
}
