/*
 * Hides its own object when the confirm or skip control is clicked; OnDestroy unsubscribes the
 * shared handler.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class LoginNotice : MonoBehaviour {
	public Text text;
	public EventTriggerListener sure;
	public UUIEventListener skipButt;
	
	void Start () {
		sure.onClick += listener;
		skipButt.onClick+=listener;
	}
	
	void OnDestroy () {
		sure.onClick -= listener;
		skipButt.onClick -= listener;
	}
	
	void listener (GameObject obj) {
		gameObject.SetActive(false);
	}
}
