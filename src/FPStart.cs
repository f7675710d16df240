/*
 * Debounces presses: the first press activates the UIButtonMessage target and blocks repeats until
 * SetClick runs 30 frames later. For SettingsButton, every press also hides the parent options
 * controller and disables its collider.
 */
using UnityEngine;

public class FPStart:MonoBehaviour
{
	public bool haveClick = true;

	public void OnPress(){

        if (this.gameObject.name == "SettingsButton")
        {
            this.gameObject.transform.parent.gameObject.GetComponent<BJGameOptionsController>().hide();
            this.gameObject.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
		

		if (haveClick) {
			haveClick = false;
			UIButtonMessage m = this.GetComponent<UIButtonMessage> ();
			if (m != null) {
				m.target.SetActive (true);
			}
			FrameDelayCall.Add (SetClick, 30, this);
		}

	}

	void SetClick() {
		haveClick = true;
	}
}
