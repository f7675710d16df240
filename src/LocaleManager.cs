/*
 * Picks the UI language and which login buttons to show when the scene wakes. If the static
 * currentCountry is still NONE, Awake asks the native layer for locale data and uses handleLocale
 * as the callback. Otherwise it reapplies the layout decided earlier.
 */
using UnityEngine;
using System.Collections;

public class LocaleManager : MonoBehaviour
{
    public GameObject CyradorChina;
    public GameObject GuestChina;
    public GameObject Facebook;
    public GameObject QQ;
    /// <summary>
    /// This field is static, so the decided country lasts across scene loads; NONE means no answer
    /// has arrived yet.
    /// </summary>
    public static Country currentCountry = Country.NONE;
    void Awake()
    {
        // 版本与设备: taken from the app as the game starts (the settings page, the shop's bundleid)
        Configs.version = Application.version;
        Configs.bundleid = Application.bundleIdentifier;
        Configs.devicetype = BGTools.GetDeviceLoginModel();
        Configs.downloadURL = Configs.HttpServerUrl + "/mobile/download/" + Configs.devicetype + ".php";
        if(currentCountry == Country.NONE)
            ExternalInterface.callExtern(14, handleLocale);
        else if (currentCountry == Country.CHINA)
            handleChinaLayout();
        else if (currentCountry == Country.OTHER)
            handleOtherCountryLayout();
        // The copy is queued through FrameDelayCall, so it runs after the rest of Awake.
        FrameDelayCall.Add(() =>
        {
            LangPack.defaultLang = Localization.instance.currentLanguage;
        }, 1, this, true, false);
    }
    public void handleLocale(string jsonStr)
    {
        Debug.Log("handleLocale josn str = " + jsonStr);
        Hashtable hash = MiniJSON.jsonDecode(jsonStr) as Hashtable;
        string _china = "China";
        string _languagecode = LangPack.GameSettingLang;
        // Both keys must be present; a missing key gives null, and ToString then throws.
        string _langareacode = hash["langareacode"].ToString();
        string _applelang = hash["appleLang"].ToString();
        // The device language is used only when no setting is saved. zh-Hans gives zh_CN, zh-Hant
        // gives zh_TW, and anything else, such as fr, gives en_US.
        if (string.IsNullOrEmpty(_languagecode))
        {
            if (_applelang.Equals("zh-Hans"))
            {
                Localization.instance.currentLanguage = Locale.zh_CN;
            }
            else if (_applelang.Equals("zh-Hant"))
            {
                Localization.instance.currentLanguage = Locale.zh_TW;
            }
            else
            {
                Localization.instance.currentLanguage = Locale.en_US;
            }
        }
        // This is an exact match on China, and a missing country key counts as another country.
        if (_china.Equals(hash["country"]))
        {
            handleChinaLayout();
        }
        else
        {
            handleOtherCountryLayout();
        }
        print(")(*&^%$#@&^%$#@AAAAAA");
        LangPack.defaultLang = Localization.instance.currentLanguage;
    }

    /// <summary>
    /// Both layouts show the guest and Cyrador buttons and differ only in showing QQ or Facebook.
    /// </summary>
    public void handleChinaLayout()
    {
        currentCountry = Country.CHINA;
        GuestChina.SetActive(true);
        CyradorChina.SetActive(true);
        QQ.SetActive(true);
        Facebook.SetActive(false);
    }

    public void handleOtherCountryLayout()
    {
        currentCountry = Country.OTHER;
        GuestChina.SetActive(true);
        CyradorChina.SetActive(true);
        QQ.SetActive(false);
        Facebook.SetActive(true);
    }

    public enum Country
    {
        NONE,
        CHINA,
        OTHER
    }
}
