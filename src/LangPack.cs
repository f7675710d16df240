using UnityEngine;
using GardeVio.Lang;

/// <summary>
/// Texts looked up by key. zh_TW reads LangTwPackage; any other language gives the caller's
/// default, and where the caller gives none the TW pack's text, the only pack there is (a key the
/// pack lacks gives the default, or the key itself when none is given).
/// </summary>
public static class LangPack
{
	public const string Lang_en_UK = "en_UK";
	public const string Lang_en_US = "en_US";
	public const string Lang_fr_FR = "fr_FR";
	public const string Lang_ja_JP = "ja_JP";

	// 当前语言, kept in step with Localization.currentLanguage
	public static string defaultLang = Locale.zh_CN;

	/// <summary>
	/// The language chosen in the game's settings, kept in PlayerPrefs; empty when none was chosen.
	/// </summary>
	public static string GameSettingLang {
		get {
			return PlayerPrefs.GetString("GameSettingLang", string.Empty);
		}
		set {
			PlayerPrefs.SetString("GameSettingLang", value ?? string.Empty);
		}
	}

	public static string getLang(string key)
	{
		return getLang(key, null) ?? key;
	}

	public static string getLang(string key, string def)
	{
		string text;
		if ((defaultLang == Locale.zh_TW || string.IsNullOrEmpty(def)) && LangTwPackage.lang_TW.TryGetValue(key, out text)) {
			return text;
		}
		return def;
	}
}
