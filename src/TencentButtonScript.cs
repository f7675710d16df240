/*
 * Starts QQ login when the EventTriggerListener on this object reports a click, and unsubscribes
 * in OnDestroy.
 */
using UnityEngine;

public class TencentButtonScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		GetComponent<EventTriggerListener>().onClick+=listener;
	}
	
	void OnDestroy () {
		GetComponent<EventTriggerListener>().onClick-=listener;
	}
	
	void listener(GameObject obj){
		QQPlugin.login();
	}
}
