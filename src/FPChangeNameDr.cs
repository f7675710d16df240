/*
 * Runs the rename dialog. The OK button checks the typed name and sends it URL-escaped in an HTTP
 * rename request tagged RenameTag. It then hides both buttons and shows a progress indicator until
 * the reply arrives. A status of "0" shows a failure alert and restores the buttons so the user
 * can retry. Any other status stores the returned nickname on the hall player and destroys the
 * dialog, and a failed request also destroys it. Button handlers are attached in Awake and removed
 * in OnDestroy.
 */
using Cyrador.Game;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FPChangeNameDr : MonoBehaviour, BGIRequestResult
{
    /// <summary>
    /// The request is sent with this tag, and both callbacks check it to recognise the rename
    /// reply.
    /// </summary>
    private const int RenameTag = 0x1;

    public InputField InputName;

    public EventTriggerListener okButt;

    public EventTriggerListener cancleButt;

    public Text titleText;

    public GameObject Progress;

    void BGIRequestResult.requestSuccessed(string responeStr, int requestTag)
    {
        // Only the rename request uses RenameTag; any other tag is ignored.
        if (requestTag != RenameTag)
        {
            return;
        }
        Hashtable hashtable = (Hashtable)MiniJSON.jsonDecode(responeStr);
        if (hashtable == null)
        {
            return;
        }
        // The reply must carry a status field; nickname is optional and stays null when it is
        // absent.
        string text = hashtable["status"].ToString();

        string userName = null;
        if (hashtable["nickname"] != null) {
            userName = hashtable["nickname"].ToString();
        }
        if (text == "0")
        {
            FPAlertDialog.showDialog(base.gameObject, null, FPAlertDialog.AlertStyle.Message, LangPack.getLang("changefail", string.Empty), true);
            Progress.SetActive(false);
            okButt.gameObject.SetActive(true);
            cancleButt.gameObject.SetActive(true);
        }
        else
        {
            Progress.SetActive(false);
            FPAlertDialog.showDialog(base.gameObject, null, FPAlertDialog.AlertStyle.Message, LangPack.getLang("changesuccess", string.Empty), true);
            // On success the player's nickname becomes the server's value, which is null if the
            // reply had no nickname field.
            HallInfo.instance.player.nickname = userName;
            Destroy(base.gameObject);
        }
    }

    void BGIRequestResult.requestFail(int requestTag)
    {
        Debug.Log("FPMyBankBtDriver get content  fail!");
        if (requestTag == RenameTag)
        {
            Destroy(base.gameObject);
        }
    }

    void BGIRequestResult.requestSuccessedTexture(Texture texure, int requestTag)
    {
    }

    private void Awake()
    {
        okButt.onClick += new EventTriggerListener.VoidDelegate(changeNameOnClick);
        cancleButt.onClick += new EventTriggerListener.VoidDelegate(close);
    }

    private void Start()
    {
        Progress.SetActive(false);
        titleText.text = Localization.instance.Get("changeName");
    }

    private void OnDestroy()
    {
        // Unsubscribing with a new delegate for the same method removes the handler added in
        // Awake, because delegate equality compares the target and the method.
        okButt.onClick -= new EventTriggerListener.VoidDelegate(changeNameOnClick);
        cancleButt.onClick -= new EventTriggerListener.VoidDelegate(close);
    }

    private void changeNameOnClick(GameObject obj)
    {
        SoundsManager.Tap();
        string text = InputName.text;
        // An empty or null name is rejected locally with an alert, and no request is sent.
        if (text == null || text == string.Empty)
        {
            FPAlertDialog.showDialog(base.gameObject, null, FPAlertDialog.AlertStyle.Message, LangPack.getLang("no_name_null", string.Empty), true);
        }
        else
        {
            string httpUrl = Configs.HttpServerUrl + "/mobile/rest.php?ac=rename&sessionKey=" + UserData.sessionKey
                + "&nickname=" + WWW.EscapeURL(text);
            Debug.Log("changeNameUrl---" + Configs.HttpServerUrl + "/mobile/rest.php?ac=rename");
            BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, httpUrl, RenameTag, 20.0f, false, false);
            Progress.SetActive(true);
            // Hiding both buttons stops a second submission or a close while the request is in
            // flight; the reply handler then either restores the buttons or destroys the dialog.
            okButt.gameObject.SetActive(false);
            cancleButt.gameObject.SetActive(false);
        }
    }

    private void close(GameObject obj)
    {
        SoundsManager.Tap();
        Destroy(base.gameObject);
    }
}
