/*
 * Each click replaces any help panel it opened before with a fresh HelpPrefab under pan.
 */
using UnityEngine;

public class HelpButton : MonoBehaviour {

    public GameObject pan;

    GameObject help;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        if (help != null)
        {
            Destroy(help);
        }

        help = Instantiate(Resources.Load("HelpPrefab")) as GameObject;

        help.transform.parent = pan.transform;

        help.transform.localPosition = new Vector3(0, 0, -300);

        help.transform.localScale=new Vector3(1, 1, 1);

        // Removing HelpFrist stops the panel from destroying itself when the saved first flag is
        // 1.
        Destroy(help.GetComponent<HelpFrist>());
    }
}
