using UnityEngine;

public class LoadingDr : MonoBehaviour {
	public bool isDelta;
	public GameObject loading_icon;
	float step = 250;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (isDelta)
		{
			// Spins at 250 degrees per second; isDelta only picks the direction.
			loading_icon.transform.Rotate(0,0,step*Time.deltaTime);
		}
		else
		{
			loading_icon.transform.Rotate(0,0,-step*Time.deltaTime);
		}
	}
	public void OnClick(){
		// Tapping the spinner removes it immediately.
		DestroyImmediate (this.gameObject);
	}
}
