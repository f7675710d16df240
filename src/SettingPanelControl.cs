/*
 * Connects the settings panel to stored preferences. Start loads the volume sliders from
 * SoundsManager and the checkboxes from PlayerPrefs. The On* handlers write each change back,
 * either as a 1/0 int or through a SoundsManager setter. The language handlers also save a
 * per-language flag and switch the active language.
 */
using UnityEngine;

public class SettingPanelControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		soundSlider.sliderValue = SoundsManager._soundvol;
		musicSlider.sliderValue = SoundsManager._musicvol;
		
		// The default of 1 means the option counts as on when the key has never been saved.
		autologin.isChecked = PlayerPrefs.GetInt("autoLogin", 1) == 1;
		hasEffect.isChecked = PlayerPrefs.GetInt("hasEffect", 1) == 1;
	}
	public UICheckbox EnglishLang;
	public UICheckbox TWLang;
	
	public UICheckbox autologin;
	public UICheckbox hasEffect;
	public UISlider musicSlider;
	public UISlider soundSlider;

	// Update is called once per frame
	void Update () {
	
	}
	
	void initSelect()
	{
		TWLang.functionName = "OnTWSelect";
		EnglishLang.functionName = "OnEnglishSelect";
	}

	void OnAutoLogin(bool act)
	{
		PlayerPrefs.SetInt("autoLogin", act?1:0);
	}

	void OnHasEffect(bool act){
		PlayerPrefs.SetInt("hasEffect", act?1:0);
	}

	void OnSliderChange(float vol)
	{
		SoundsManager.setSoundVolume(vol);
	}
	void OnSliderChangeMusic(float vol)
	{
		SoundsManager.setMusicVolume(vol);
	}
	
	void OnEnglishSelect(bool act)
	{
		PlayerPrefs.SetInt("en_US", act ? 1:0);
		OnLanguageSelection("en_US");
	}
	
	void OnTWSelect(bool act)
	{
		PlayerPrefs.SetInt("zh_TW", act ? 1:0);
		OnLanguageSelection("zh_TW");
		print ( "shhhhhhhhhhhhhhhhhhhhhhhhhhh+");
	}
	
	void OnLanguageSelection(string language)
	{
		// Localization and LangPack are switched together, and only when a Localization instance
		// exists; otherwise only the saved flag changes.
		if (Localization.instance != null)
		{
			Localization.instance.currentLanguage = language;
			LangPack.defaultLang = language;
		}
	}
	

}
