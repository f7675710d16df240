/*
 * Drives a language picker made of one button for the language in force and one or two hidden
 * alternatives. Awake turns LangPack.GameSettingLang into the static index and firstLanguage.
 * Start labels the buttons from Localization's current language, hides the alternatives and wires
 * the clicks. Pressing the current button reveals the alternatives; pressing one passes its label
 * text to OnSelectNew, which switches Localization and LangPack, relabels the buttons and hides
 * the alternatives again. chosenIndex and firstLanguage are static, so they outlive this object
 * and are shared by every picker.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ChangeLanguage : MonoBehaviour
{
	// TW 0, CN 1, EN 2: the language chosen, or while none was chosen the language in force
	private static int chosenIndex = -1;
	public static int language_index {
		// The fallback looks up the active locale in an array ordered TW, CN, EN, so zh_CN gives
		// 1, and a locale outside those three gives -1.
		get { return chosenIndex >= 0 ? chosenIndex : Array.IndexOf (new string[] { Locale.zh_TW, Locale.zh_CN, Locale.en_US }, Localization.instance.currentLanguage); }
		// Setting -1 brings back the fallback; the getter returns any value of 0 or more
		// unchanged.
		set { chosenIndex = value; }
	}
	private static Language firstLanguage;
	// <summary>
	// TW CN EN
	// </summary>
	private enum Language
	{
		/// <summary>
		/// These numbers (TW 1, EN 2, CN 3) are not the language_index numbers, so the two must not
		/// be used for each other.
		/// </summary>
		TW = 1,
		EN,
		CN
	}

	public GameObject currentLanguage;
	public GameObject otherLanguage;
	//第三个选项
	public GameObject theOther;

	private static Dictionary<string, int> pc;

	private void Awake ()
	{
		// Equals is called on GameSettingLang, so it must not be null; a value matching none of
		// the three locales leaves the index and firstLanguage untouched.
		if (LangPack.GameSettingLang.Equals (Locale.zh_TW)) {
			language_index = 0;
			LangPack.GameSettingLang = Locale.zh_TW;
			firstLanguage = Language.TW;
		} else if (LangPack.GameSettingLang.Equals (Locale.en_US)) {
			language_index = 2;
			LangPack.GameSettingLang = Locale.en_US;
			firstLanguage = Language.EN;
		} else if (LangPack.GameSettingLang.Equals (Locale.zh_CN)) {
			language_index = 1;
			LangPack.GameSettingLang = Locale.zh_CN;
			firstLanguage = Language.CN;
		} 
	}

	// Use this for initialization
	void Start ()
	{
		initLanguage ();
		// The current-language button only opens the list; the alternatives go through listener,
		// which takes the language from their label.
		currentLanguage.GetComponent<EventTriggerListener> ().onClick += OnSelect;
		otherLanguage.GetComponent<EventTriggerListener> ().onClick += listener;
		if (theOther != null) {
			theOther.GetComponent<EventTriggerListener> ().onClick += listener;
		}
		FPanelHelper.ButtEnlargeAnim (currentLanguage.gameObject, new Vector3 (0.95f, 0.95f, 0.95f), 0.07f);
		FPanelHelper.ButtEnlargeAnim (otherLanguage.gameObject, new Vector3 (0.95f, 0.95f, 0.95f), 0.07f);
		if (theOther != null) {
			FPanelHelper.ButtEnlargeAnim (theOther.gameObject, new Vector3 (0.95f, 0.95f, 0.95f), 0.07f);
		}
	}

	void OnDestroy ()
	{
		// Each reference is null-checked because the buttons may already be destroyed when this
		// component is.
		if (currentLanguage != null) {
			currentLanguage.GetComponent<EventTriggerListener> ().onClick -= OnSelect;
		}	
		if (otherLanguage != null) {
			otherLanguage.GetComponent<EventTriggerListener> ().onClick -= listener;
		}
		if (theOther != null) {
			theOther.GetComponent<EventTriggerListener> ().onClick -= listener;
		}
	}

	private void listener (GameObject obj)
	{
		// The visible label text is the key, so it must match one of the strings in OnSelectNew's
		// switch exactly.
		string language = obj.GetComponentInChildren<UnityEngine.UI.Text> ().text;
		OnSelectNew (language);
	}

	public void OnSelectNew (string name)
	{
		print ("{}{}{}{}{}{}{}{}{}{}{}{}{}{}" + name);
		// Text matching no case changes no language but still hides the alternatives below.
		switch (name) {
			case "English":
				OnLanguageSelection ("en_US");
				firstLanguage = Language.EN;
				// Each case puts the chosen language on the current button and the remaining two
				// on the alternatives, so the next pick offers only the other languages.
				currentLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "English";
				otherLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "繁体中文";
				theOther.GetComponentInChildren<UnityEngine.UI.Text> ().text = "简体中文";
				LangPack.GameSettingLang = Locale.en_US;
				language_index = 2;
				break;
			case "繁体中文":
				OnLanguageSelection ("zh_TW");
				firstLanguage = Language.TW;
				currentLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "繁体中文";
				otherLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "English";
				theOther.GetComponentInChildren<UnityEngine.UI.Text> ().text = "简体中文";
				LangPack.GameSettingLang = Locale.zh_TW;
				language_index = 0;
				break;
			case "简体中文":
				OnLanguageSelection ("zh_CN");
				firstLanguage = Language.CN;
				currentLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "简体中文";
				otherLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "English";
				theOther.GetComponentInChildren<UnityEngine.UI.Text> ().text = "繁体中文";
				LangPack.GameSettingLang = Locale.zh_CN;
				language_index = 1;
				break;
		}
		otherLanguage.SetActive (false);
		theOther.SetActive (false);
	}

	private void TwoSelect ()
	{
		// English is first turned into Traditional Chinese, so from EN the toggle lands on CN: EN
		// becomes TW, then the TW branch switches to zh_CN.
		if (firstLanguage == Language.EN) {
			firstLanguage = Language.TW;
		}
		if (firstLanguage == Language.CN) {
			OnLanguageSelection ("zh_TW");
			firstLanguage = Language.TW;
			currentLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "繁体中文";
			otherLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "简体中文";
			LangPack.GameSettingLang = Locale.zh_TW;
		} else if (firstLanguage == Language.TW) {
			OnLanguageSelection ("zh_CN");
			firstLanguage = Language.CN;
			currentLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "简体中文";
			otherLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "繁体中文";
			LangPack.GameSettingLang = Locale.zh_CN;
		}
		otherLanguage.SetActive (false);
	}

	private void OnSelect (GameObject obj)
	{
		otherLanguage.SetActive (true);
		if (theOther != null) {
			theOther.SetActive (true);
		}
	}

	private void initLanguage ()
	{
		// With three buttons each of the three locales gets a layout; with two, only zh_TW and
		// zh_CN are handled, and any other locale keeps the labels as authored.
		if (theOther != null) {
			if (Localization.instance.currentLanguage == "zh_TW") {
				currentLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "繁体中文";
				otherLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "English";
				theOther.GetComponentInChildren<UnityEngine.UI.Text> ().text = "简体中文";
			} else if (Localization.instance.currentLanguage == "en_US") {
				currentLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "English";
				otherLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "繁体中文";
				theOther.GetComponentInChildren<UnityEngine.UI.Text> ().text = "简体中文";
			} else if (Localization.instance.currentLanguage == "zh_CN") {
				currentLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "简体中文";
				otherLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "繁体中文";
				theOther.GetComponentInChildren<UnityEngine.UI.Text> ().text = "English";
			}
			otherLanguage.SetActive (false);
			theOther.SetActive (false);
		} else {
			if (Localization.instance.currentLanguage == "zh_TW") {
				currentLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "繁体中文";
				otherLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "简体中文";
			} else if (Localization.instance.currentLanguage == "zh_CN") {
				currentLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "简体中文";
				otherLanguage.GetComponentInChildren<UnityEngine.UI.Text> ().text = "繁体中文";
			}
			otherLanguage.SetActive (false);

		}
	}

	private void OnLanguageSelection (string language)
	{
		// Without a Localization instance nothing changes, LangPack.defaultLang included.
		if (Localization.instance != null) {
			Localization.instance.currentLanguage = language;
			LangPack.defaultLang = language;
			// Every component under the object named Canvas gets UGUI_OnLocalize so its texts
			// refresh; RequireReceiver makes Unity log an error if none handles it.
			GameObject.Find ("Canvas").BroadcastMessage ("UGUI_OnLocalize", Localization.instance, SendMessageOptions.RequireReceiver);
		}
	}
}
