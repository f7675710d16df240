/*
 * Toggles a help panel. A click on a component that has helppanel spawns one copy under
 * TablePanel, and a second click destroys it. The copy lives in a static field, so only one exists
 * across all instances. Components without helppanel subscribe to FingerGestures taps in Awake,
 * and a tap then destroys the shown copy.
 */
using UnityEngine;

public class HallHelpInfoClick : MonoBehaviour {
    private static GameObject inst;
    public GameObject helppanel;

    void Awake()
    {
        if (helppanel == null)
        {
            FingerGestures.OnFingerTap += OnTap;
        }
    }

    void OnEnable()
    {
        if (inst!=null)
        {
        }
       
    }
	// Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {

        if (inst!=null)
        {
            FingerGestures.OnFingerTap -= inst.GetComponent<HallHelpInfoClick>().OnTap;
            Destroy(inst);
            inst = null;
        }
        else if (helppanel != null)
        {
            inst = Instantiate(helppanel);
            // Parented under TablePanel with that panel's layer copied, then placed at its origin
            // at unit scale.
            inst.transform.parent = GameObject.Find("TablePanel").transform;
            inst.layer = GameObject.Find("TablePanel").layer;
            inst.transform.localPosition = new Vector3(0f, 0f, 0f);
            inst.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    private void OnTap(int fingerIndex, Vector2 fingerPos, int tapCount)
    {

        if (inst != null)
        {
            FingerGestures.OnFingerTap -= OnTap;
            Destroy(inst);
            inst = null;
        }
    }

    void OnDIsable()
    {
        if (inst != null)
        {
            FingerGestures.OnFingerTap -= OnTap;
        }
    }
}
