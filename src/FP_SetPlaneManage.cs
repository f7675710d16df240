using UnityEngine;

public class FP_SetPlaneManage : MonoBehaviour {

    public GameObject contentpanel;
    public GameObject contentbg;
    public GameObject feedback;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Hides the settings content and its background and shows the feedback view in their place.
    /// </summary>
    void SetFeedBack()
    {  
        contentpanel.SetActive(false);
        contentbg.SetActive(false);
        feedback.SetActive(true);
    }

}
