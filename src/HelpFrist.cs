using UnityEngine;

/// <summary>
/// Removes the help screen at start when PlayerPrefs "first" is 1.
/// </summary>
public class HelpFrist : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        int IsFirst = PlayerPrefs.GetInt("first");
        if (IsFirst == 1)
        {
            Destroy(gameObject);
        }
	}

    void Awake()
    {
    }


	
	// Update is called once per frame
	void Update () {
	
	}
}
