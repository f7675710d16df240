using UnityEngine;

public class SinaButtonScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Sent by NGUI when this object is clicked.
	/// </summary>
	void OnClick(){
		SinaWeiboPlugin.login();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
