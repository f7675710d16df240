using UnityEngine;

public class SetActiveHide : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Hides the parent object, which also hides this object and all its siblings.
    /// </summary>
    public void OnClick()
    {
        gameObject.transform.parent.gameObject.SetActive(false);
    }
}
