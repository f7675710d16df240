using UnityEngine;

public class HelpHide : MonoBehaviour
{
    public GameObject panel;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Closes the help panel and records "first" = 1 in PlayerPrefs.
    /// </summary>
    void OnClick()
    {
        Destroy(panel);
        PlayerPrefs.SetInt("first", 1);
    }
}
