/*
 * Slides this object between an opened and a closed vertical position on each release, with target
 * heights chosen by platform flags.
 */
using UnityEngine;

public class LoginProducerClick : MonoBehaviour {
	
	bool opened;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnPress (bool pressed) {
		if(pressed) return;
		
		iTween.Resume(gameObject);
		// isLocal makes MoveTo use local coordinates and is reset afterwards so later tweens use
		// world coordinates; opened toggles even when no platform flag matched.
		iTween.Defaults.isLocal = true;
		if(opened){
			if(Base.IOS_IPHONE)
				iTween.MoveTo(gameObject, new Vector3(gameObject.transform.localPosition.x, -554, -5), 1f);	
			else if(Base.IOS_IPAD || Base.PC)
				iTween.MoveTo(gameObject, new Vector3(gameObject.transform.localPosition.x, -730, 0), 1f);	
		}
		else{
			if(Base.IOS_IPHONE)
				iTween.MoveTo(gameObject, new Vector3(gameObject.transform.localPosition.x, -56, -5), 1f);
			else if(Base.IOS_IPAD || Base.PC)
				iTween.MoveTo(gameObject, new Vector3(gameObject.transform.localPosition.x, -110, 0), 1f);
		}
		iTween.Defaults.isLocal = false;
		opened = !opened;
	}
}
