/// <summary>
/// Holds locale code strings; LocaleManager sets zh_CN, zh_TW or en_US as the current language.
/// </summary>
public static class Locale
{
    public static string zh_CN = "zh_CN";
    public static string zh_TW = "zh_TW";
    public static string zh_HK = "zh_HK";
    public static string en_US = "en_US";
    public static string en_UK = "en_UK";
    public static string ja_JP = "ja_JP";
    public static string fr_FR = "fr_FR";
}
