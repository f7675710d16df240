// 平台类型
public enum PlatformType
{
    /// <summary>
    /// Zero means the platform is not yet known and is to be read from the server.
    /// </summary>
    PLATFORM_UNDEFINE = 0,      // 未定义(从服务端获取)
    /// <summary>
    /// Store ids follow declaration order, so new ones must be added at the end.
    /// </summary>
    PLATFORM_GOOGLE,            // Google Play
    PLATFORM_BAIDU,             // 百度
    PLATFORM_91_GAME,           // 91助手
    PLATFORM_ANDROID_MK,        // 安智市场
    PLATFORM_QIHOO_360,         // 360
    PLATFORM_TENCENT,           // 腾讯应用宝
    PLATFORM_CHINA_MM,          // 中国MM移动基地
    PLATFORM_MMY,               // MMY
    PLATFORM_ANZHI,             // 安智
    PLATFORM_YINGYH,            // YINGYH
    PLATFORM_JIFENG,            // 机锋市场
    PLATFORM_MEIZU,             // 魅族应用市场
    PLATFORM_DANGLE,            // 当乐市场
    PLATFORM_PP,                // PP助手
    PLATFORM_VIVO,              // vivo
    PLATFORM_OPPO,              // oppo
    PLATFORM_YIYH              // 亿游亿玩
};
