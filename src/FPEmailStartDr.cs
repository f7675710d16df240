/*
 * Tracks the active email tab in a static field and, when fpanelType is set, ticks the matching
 * UICheckbox child under CheckTabs. The none value stores the choice without ticking anything, and
 * OnDestroy resets the static so a later instance starts with no tab chosen.
 */
using UnityEngine;

public class FPEmailStartDr : MonoBehaviour {

    public GameObject CheckTabs;
    /// <summary>
    /// Static, so every instance shares one value and it stays set after this object is gone until
    /// OnDestroy runs.
    /// </summary>
    public static FPanelType _fpanelType = FPanelType.none;
    public FPEmail _fpMail;


    public FPEmail fpMail
    {
        get
        {
            return _fpMail;
        }
        set
        {
            _fpMail = value;
        }
    }

    public FPanelType fpanelType
    {
        set
        {
            _fpanelType = value;
            GameObject temp = null;
            switch (_fpanelType)
            {
                case FPanelType.WriteEmail:
                    temp = CheckTabs.transform.FindChild("WriteEmail").gameObject;
                    temp.GetComponent<UICheckbox>().isChecked = true;                   
                    break;
                case FPanelType.Inbox:
                    temp = CheckTabs.transform.FindChild("Inbox").gameObject;
                    temp.GetComponent<UICheckbox>().isChecked = true;                    
                    break;
                default: break;
            }
        }
        get
        {
            return _fpanelType;
        }
    }

    public enum FPanelType
    {
        Inbox,WriteEmail,none
    }

    void OnDestroy()
    {
        _fpanelType = FPanelType.none;
    }

}
