/*
 * Adds a click listener and an enlarge animation to the button. A click either shows a no-network
 * message or puts the Cyrador form in login mode and moves it into place.
 */
using UnityEngine;

public class GuestButtonScript : MonoBehaviour {
    public CyradorRegLoginManager LoginByCyrador;
    void Start () {
        gameObject.GetComponent<EventTriggerListener>().onClick += listener;
        FPanelHelper.ButtEnlargeAnim(gameObject,new Vector3(0.95f,0.95f,0.95f), 0.07f);
    }

    void OnDestroy()
    {
        // Removes the same listener that Start added, so clicks no longer reach this destroyed
        // component.
        gameObject.GetComponent<EventTriggerListener>().onClick -= listener;
    }

    void listener(GameObject obj)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // The ShowNonNetWork callback is empty, so the dialog only shows the message.
            FPAlertDialog.showDialog(gameObject, ShowNonNetWork, FPAlertDialog.AlertStyle.Message, LangPack.getLang("none_network", ""));
        }
        else
        {
                // Every branch below sets DisplayType to Login, so a stored mail and password or a
                // stored token leave the outcome unchanged.
                string mail = PlayerPrefs.GetString("loginEmail", "");
                string pwd = PlayerPrefs.GetString("loginPass", "");
                if (!string.IsNullOrEmpty(mail) && !string.IsNullOrEmpty(pwd))
                {
                    LoginByCyrador.DisplayType = CyradorRegLoginManager.formType.Login;
                }
                else if (!string.IsNullOrEmpty(CyradorRegLoginManager.cyradorAccess_token))
                {
                    LoginByCyrador.DisplayType = CyradorRegLoginManager.formType.Login;
                }
                else
                {
                    LoginByCyrador.DisplayType = CyradorRegLoginManager.formType.Login;
                }
                LoginByCyrador.GetComponent<PositionTween>().SetPositon();
        }
    }

    void ShowNonNetWork(GameObject obj)
    {
    }

}
