/*
 * Writes the app version into a label when the scene starts.
 */
using UnityEngine;

public class VerBundle : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// A label on this object gets the short form; otherwise a child label gets text for TW,
		// English or CN, and any other language leaves it unchanged.
		if(GetComponent<UILabel>() != null)
			GetComponent<UILabel>().Text = "Ver " + Configs.version;
		else if(GetComponentInChildren<UILabel>() != null){
			if(Localization.instance.currentLanguage == "TW"){
				GetComponentInChildren<UILabel>().Text = "BlackJack(黑傑克的崛起) 當前版本:" + Configs.version;
			}else if(Localization.instance.currentLanguage == "English"){
				GetComponentInChildren<UILabel>().Text = "BlackJack Current Version:" + Configs.version;
			}else if(Localization.instance.currentLanguage == "CN"){
				GetComponentInChildren<UILabel>().Text = "BlackJack(黑杰克的崛起) 当前版本:" + Configs.version;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
