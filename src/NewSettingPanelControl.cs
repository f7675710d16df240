/*
 * Mirrors the stored sound, music, auto-login and effect settings into the panel's controls at
 * start, and writes each change back through SoundsManager or PlayerPrefs.
 */
using UnityEngine;

public class NewSettingPanelControl : MonoBehaviour
{
	public UICheckbox TWLang;
	public UICheckbox EnglishLang;
	public UICheckbox hasEffect;
	public UICheckbox autologin;
	public UISlider soundSlider;
	public UISlider musicSlider;

	void Start ()
	{
		soundSlider.sliderValue = SoundsManager._soundvol;
		musicSlider.sliderValue = SoundsManager._musicvol;
		// A missing key reads as 1, so both boxes start checked before anything is saved.
		autologin.isChecked = PlayerPrefs.GetInt ("autoLogin", 1) == 1;
		hasEffect.isChecked = PlayerPrefs.GetInt ("hasEffect", 1) == 1;
	}

	void Update ()
	{
	}

	void OnTWSelect ()
	{
		// Only Localization's language changes here; LangPack is not touched.
		Localization.instance.currentLanguage = "zh_TW";
	}

	void OnEnglishSelect ()
	{
		Localization.instance.currentLanguage = "en_US";
	}

	void OnAutoLogin (bool act)
	{
		PlayerPrefs.SetInt ("autoLogin", act ? 1 : 0);
	}

	void OnHasEffect (bool act)
	{
		PlayerPrefs.SetInt ("hasEffect", act ? 1 : 0);
	}

	void OnSliderChange (float vol)
	{
		SoundsManager.setSoundVolume (vol);
	}

	void OnSliderChangeMusic (float vol)
	{
		SoundsManager.setMusicVolume (vol);
	}
}
