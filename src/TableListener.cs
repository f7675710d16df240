using UnityEngine;

public class TableListener : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnPress(bool pressed)
	{
		// This fires only on release, so a single press-and-release produces exactly one click.
		if (!pressed)
		{
			// This uses the default RequireReceiver option, so Unity logs an error when no parent
			// handles OnTableClick.
			SendMessageUpwards("OnTableClick");
		}
	}

}
