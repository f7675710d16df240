/*
 * Runs a password-reset dialog. The OK button checks that the email field is not empty, shows a
 * progress indicator and sends an HTTP request to the reset endpoint with the email encrypted into
 * the query string. The callback parses the JSON reply and shows a localized alert chosen by its
 * "status" value. Cancel, or dismissing the success alert, destroys the dialog object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class CyradorResetPass : MonoBehaviour {

    public InputField email;
    public GameObject progress;
    public EventTriggerListener ok;
    public EventTriggerListener cancle;
    void Awake() {
        progress.SetActive(false);
    }

    void Start () {
        ok.onClick += ResetEmailClick;
        cancle.onClick += regsucc;
        // Pre-fills the field with the account email held by the login manager.
        email.text = CyradorRegLoginManager.emailAccount;
    }
    /// <summary>
    /// Removes the same handlers added in Start so the listeners hold no reference to a destroyed
    /// dialog.
    /// </summary>
    void OnDestroy () {
        ok.onClick -= ResetEmailClick;
        cancle.onClick -= regsucc;
    }
    void showAlert(string msg, EventTriggerListener.VoidDelegate callback)
    {
        if (gameObject == null)
        {
            return;
        }
        FPAlertDialog.showDialog(gameObject, callback, FPAlertDialog.AlertStyle.Message, msg);
        // Every alert ends the request state: progress hides and OK is enabled again for a retry.
        progress.SetActive(false);
        ok.enabled = true;
    }

    void ResetEmailClick(GameObject obj) {
        // OK stays disabled until showAlert runs, for both the empty-email case and each request
        // outcome.
        ok.enabled = false;
        if (string.IsNullOrEmpty(email.text))
        {
            showAlert(Localization.instance.Get("emailempty"), null);
            ok.GetComponent<Image>().raycastTarget = true;
            return;
        }
        progress.SetActive(true);
        BGHttpRequest.simpleRequest(new HttpRequestCallBack(emailResetBack),
                                    BGHttpRequest.RequestType.TEXT,
                                    Configs.CyradorUrl + "/api/user/reset_password?" +
                                    StringTools.EncryptVars(DataUtil.Hash(
                                        "email",email.text), CyradorRegLoginManager.CyradorRestKey));
    }

    void emailResetBack(object data) {
        // A null reply is treated as a server failure.
        if (data == null)
        {
            showAlert(Localization.instance.Get("loginfailbyserver"), null);
            return;
        }
        Hashtable getdata = MiniJSON.jsonDecode(data.ToString()) as Hashtable;
        if (getdata == null || !getdata.ContainsKey("status"))
        {
            showAlert(Localization.instance.Get("loginfailbyserver"), null);
            return;
        }
        if (getdata["status"].ToString() == "1")
        {
            showAlert(Localization.instance.Get("resetemailSuccess"), regsucc);
        }
        else
        {
            // The alert text key is built from the status, so a status of "2" looks up
            // "resetemailFail2".
            showAlert(Localization.instance.Get("resetemailFail"+getdata["status"].ToString()), null);
        }
    }
    /// <summary>
    /// Shared by the cancel button and the success alert, so both close the dialog.
    /// </summary>
    void regsucc(GameObject obj) {
        Destroy(this.gameObject);
    }
}
