using UnityEngine;

public class GlobalRepoter : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Keeps this object alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}
}
