/*
 * Runs a register/login panel against a remote user API. GoLoginReg creates one panel from a
 * prefab, picks its form through DisplayType and starts a PositionTween on it. Each button handler
 * checks the input fields and sends an HTTP request through BGHttpRequest, with the fields passed
 * through StringTools.EncryptVars. OnRegBack and OnLoginBack decode the JSON reply and branch on
 * its "status" string. The email, the access token and an account-created flag live in PlayerPrefs
 * behind static properties, so they can be read without a panel instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CyradorRegLoginManager : MonoBehaviour
{
    /// <summary>
    /// DisplayType has branches only for Login and Register; setting LostEmail only refills both
    /// email fields and records the value.
    /// </summary>
    public enum formType
    {
        Login,
        Register,
        LostEmail
    }

    public InputField regEmail;
    public InputField regNickname;
    public InputField regPass;
    public InputField loginEmail;
    public InputField loginPass;

    public Text notice;
    public Text title;

    public EventTriggerListener backbutton;
    public EventTriggerListener ButtonGoLogin;
    public EventTriggerListener ButtonReg;
    public EventTriggerListener ButtonLogin;
    public EventTriggerListener lostPassword;

    /// <summary>
    /// Passed as the second argument to StringTools.EncryptVars for both the register and the login
    /// request.
    /// </summary>
    public static string CyradorRestKey = "YOUR_REST_KEY";

    private formType _type = formType.Register;
    /// <summary>
    /// Set by DisplayType and checked in Start. A panel set up by GoLoginReg before its first frame
    /// therefore keeps its fields, and startData does not wipe them.
    /// </summary>
    private bool _displaySet = false;
    /// <summary>
    /// Set true when switching to the login form and false by the back button; the shown class
    /// never reads it.
    /// </summary>
    public static bool IsRest = false;

    /// <summary>
    /// Write-only. It shows one form and hides the other by toggling the object two parents above
    /// each email field. The Login branch copies the saved "loginEmail" into emailAccount, so the
    /// shared tail below puts it into both email fields. Both success handlers delete "loginPass",
    /// so the restored password is usually empty.
    /// </summary>
    public formType DisplayType
    {
        set
        {
            if (value == formType.Login)
            {
                Debug.LogWarning("login");
                notice.text = Localization.instance.Get("cyradorLoginNotice");
                title.text = Localization.instance.Get("cyradorLoginTitle");
                regEmail.transform.parent.parent.gameObject.SetActive(false);
                loginEmail.transform.parent.parent.gameObject.SetActive(true);
                string loginEmail_parent = PlayerPrefs.GetString("loginEmail", string.Empty);
                string loginPass_parent = PlayerPrefs.GetString("loginPass", string.Empty);
                if (!string.IsNullOrEmpty(loginEmail_parent))
                {
                    emailAccount = loginEmail_parent;
                    loginPass.text = loginPass_parent;
                    Debug.LogError("loginEmail2222--" + loginEmail.text);
                }
               
            }
            else if (value == formType.Register)
            {
                Debug.LogWarning("register");
                notice.text = Localization.instance.Get("cyradorRegNotice");
                title.text = Localization.instance.Get("cyradorRegTitle");
                regEmail.transform.parent.parent.gameObject.SetActive(true);
                loginEmail.transform.parent.parent.gameObject.SetActive(false);
            }
            // emailAccount reads PlayerPrefs here, so in Register mode the fields get whatever
            // email was last stored, or an empty string if none was.
            regEmail.text = emailAccount;
            loginEmail.text = emailAccount;
            _type = value;
            _displaySet = true;
        }
    }

    /// <summary>
    /// Stored under "email" and returns an empty string when unset. Both submit handlers write it
    /// before validating, so even an empty submission overwrites it.
    /// </summary>
    public static string emailAccount {
        get
        {
            return PlayerPrefs.GetString("email", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("email", value);
        }
    }

    /// <summary>
    /// Filled from data.access_token of a status "1" reply to either the register or the login
    /// request.
    /// </summary>
    public static string cyradorAccess_token
    {
        get
        {
            return PlayerPrefs.GetString("happiaccesstoken", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("happiaccesstoken", value);
        }
    }

    /// <summary>
    /// PlayerPrefs has no bool, so this stores 1 or 0; any positive stored value reads as true.
    /// </summary>
    public static bool isCyradorAcccountCreate
    {
        get {
            return PlayerPrefs.GetInt("happiaccount", 0) > 0;
        }
        set {
            PlayerPrefs.SetInt("happiaccount", value ? 1 : 0);
        }
    }

    public GameObject target;
    /// <summary>
    /// The single panel made by GoLoginReg. Unity's == treats a destroyed object as null, so
    /// destroying it in regsucc lets GoLoginReg open a new panel.
    /// </summary>
    private static GameObject friend;

    private GameObject load;
    /// <summary>
    /// Kept so deletLoading can cancel the login request; only OnLoginClick sets it.
    /// </summary>
    private int handlerid; //加载图圈事件句柄

    void Start()
    {
        target = gameObject;
        // Start runs after GoLoginReg has already set DisplayType, so startData clears the fields
        // only for panels that never got a form type.
        if (!_displaySet)
            startData();
        ButtonGoLogin.onClick += OnGoLoginClick;
        ButtonLogin.onClick += OnLoginClick;
        ButtonReg.onClick += OnRegClick;
        lostPassword.onClick += OnLostClick;
        backbutton.onClick += regsucc;
        // Start runs after GoLoginReg has called SetPositon, so this reset to local x 3000 happens
        // after the tween was started.
        transform.localPosition = new Vector3(3000, 0, 0);
    }

    void OnDestroy()
    {
        // Removes the same five handlers added in Start, so the listeners keep no delegates to
        // this destroyed panel.
        ButtonGoLogin.onClick -= OnGoLoginClick;
        ButtonLogin.onClick -= OnLoginClick;
        ButtonReg.onClick -= OnRegClick;
        lostPassword.onClick -= OnLostClick;
        backbutton.onClick -= regsucc;
    }

    void startData()
    {
        // Clears the stored email in PlayerPrefs, not just the visible fields.
        emailAccount = string.Empty;
        regEmail.text = string.Empty;
        regNickname.text = string.Empty;
        regPass.text = string.Empty;
        loginEmail.text = string.Empty;
        loginPass.text = string.Empty;
    }

    void showAlert(string msg,EventTriggerListener.VoidDelegate callback)
    {
        // target is assigned in Start, so alerts raised before Start are dropped unless target was
        // set in the Inspector.
        if(target == null)
        {
            return;
        }
        FPAlertDialog.showDialog(gameObject,callback,FPAlertDialog.AlertStyle.Message,msg);
    }

    void OnGoLoginClick(GameObject obj)
    {
        SoundsManager.Tap();
        DisplayType = formType.Login;
        IsRest = true;
    }

    void OnRegClick(GameObject obj)
    {
        SoundsManager.Tap();        

        // Stored before any check, so a rejected form still replaces the saved email.
        emailAccount = regEmail.text;
        string email = regEmail.text;
        string nickname = regNickname.text;
        string pass = regPass.text;
        if (string.IsNullOrEmpty(email))
        {
            showAlert(Localization.instance.Get("emailempty"), null);
            return;
        }
        if(string.IsNullOrEmpty(nickname))
        {
            showAlert(Localization.instance.Get("nameempty"), null);
            return;
        }
        if (string.IsNullOrEmpty(pass))
        {
            showAlert(Localization.instance.Get("passempty"), null);
            return;
        }
        // The handle is not kept, so deletLoading cannot cancel a register request, and no loading
        // dialog is shown.
        BGHttpRequest.simpleRequest(new HttpRequestCallBack(OnRegBack),
                                    BGHttpRequest.RequestType.TEXT,
                                    Configs.CyradorUrl + "/api/user/register?" +
                                    StringTools.EncryptVars(DataUtil.Hash(
                                        "email", email,
                                        "password", pass,
                                        "nickname", nickname), CyradorRestKey));
    }

    void OnRegBack(object data)
    {
        // A null reply is treated as a server failure.
        if (data == null)
        {
            showAlert(Localization.instance.Get("regfailbyserver"), null);
            return;
        }
        Hashtable getdata = MiniJSON.jsonDecode(data.ToString()) as Hashtable;
        
        if (getdata == null || !getdata.ContainsKey("status"))
        {
            showAlert(Localization.instance.Get("regfailbyserver"), null); 
            return;
        }
        
        // Status "1" means success, "2" shows an alert whose callback focuses the email field, and
        // "3" shows a plain alert. Any other status does nothing.
        if (getdata["status"].ToString() == "1")
        {
            isCyradorAcccountCreate = true;
            emailAccount = regEmail.text;
            PlayerPrefs.SetString("loginEmail", regEmail.text);
            // Only the email is remembered for the login form; any saved password is removed.
            PlayerPrefs.DeleteKey("loginPass");
            UserData.loginType = UserData.LoginType.GardeVio;
            // Relogin is passed as the dialog callback, and the token is saved on the line after
            // the alert is opened.
            showAlert(Localization.instance.Get("regstatus1"), Relogin);
            cyradorAccess_token = (getdata["data"] as Hashtable)["access_token"].ToString();
            if(CyradorHallNewAccountBtn.current != null)
                Destroy(CyradorHallNewAccountBtn.current);
        }
        else if (getdata["status"].ToString() == "2")//email格式是否正确
        {
            showAlert(Localization.instance.Get("regstatus2"), CorrectEmail);
        }
        else if (getdata["status"].ToString() == "3")
        {
            showAlert(Localization.instance.Get("regstatus3"), null);
        }
    }

    /// <summary>
    /// Back-button handler. It tweens the panel back and destroys the shared instance 0.5 s later,
    /// so the object outlives the start of the return tween.
    /// </summary>
    void regsucc(GameObject obj)
    {
        SoundsManager.Tap();
        IsRest = false;
        GetComponent<PositionTween>().ReturnPosition();
        if (friend != null)
            Destroy(friend, 0.5f);
    }

    /// <summary>
    /// The default null argument lets this be called directly and also used as a dialog callback.
    /// </summary>
    void Relogin(GameObject obj = null)
    {
        if(LoginSceneManager.onlyone != null)
            Destroy(LoginSceneManager.onlyone.gameObject);
        UserData.loginType = UserData.LoginType.GardeVio;
        QuitButtonScript.QuitHall();
    }
    
    void CorrectEmail(GameObject obj)
    {
        // Moves UICamera's selection to the email input, so the user can correct the address right
        // away.
        UICamera.selectedObject = regEmail.gameObject;
    }

    void OnLoginClick(GameObject obj)
    {
        SoundsManager.Tap();
        emailAccount = loginEmail.text;
        string email = loginEmail.text;
        string pass = loginPass.text;
        if (string.IsNullOrEmpty(email))
        {
            showAlert(Localization.instance.Get("emailempty"), null);
            return;
        }
        if (string.IsNullOrEmpty(pass))
        {
            showAlert(Localization.instance.Get("passempty"), null);
            return;
        }
        // The handle is stored for deletLoading, which cancels the request if it is still pending.
        handlerid = BGHttpRequest.simpleRequest(new HttpRequestCallBack(OnLoginBack),
           BGHttpRequest.RequestType.TEXT,
           Configs.CyradorUrl + "/api/user/login?" +
           StringTools.EncryptVars(DataUtil.Hash(
               "email", email,
               "password", pass), CyradorRestKey));

        string name = Localization.instance.Get("NetworkAnomaly");
        // The dialog's callback calls OnLoginClick again, which re-reads the fields, sends a new
        // request and opens another loading dialog.
        this.load = FPAlertDialog.showloading(this.transform, Vector2.zero, (GameObject go) => {
            this.OnLoginClick(null);
        }, name, false, this.handlerid, false);
        string urs = Configs.CyradorUrl + "/api/user/login";
        Debug.Log("OnLoginClickUrl=" + urs);
    }

    void OnLoginBack(object data)
    {
        // Called first, so the loading dialog is removed on every reply, including failures.
        deletLoading();
        if (data == null)
        {
            showAlert(Localization.instance.Get("loginfailbyserver"), null);
            return;
        }
        Hashtable getdata = MiniJSON.jsonDecode(data.ToString()) as Hashtable;
        // A reply that is not a JSON object returns with no alert.
        if (getdata == null)
            return;
        Debug.Log("处理登陆结果(OnLoginBack)=:" + getdata.toJson());
        if (!getdata.ContainsKey("status"))
        {
            showAlert(Localization.instance.Get("loginfailbyserver"), null);
            return;
        }
        if (getdata["status"].ToString() == "1")
        {
            emailAccount = loginEmail.text;
            PlayerPrefs.SetString("loginEmail", loginEmail.text);
            PlayerPrefs.DeleteKey("loginPass");

            Debug.LogError("loginEmail--"+loginEmail.text);

            isCyradorAcccountCreate = true;
            if (CyradorHallNewAccountBtn.current != null)
                Destroy(CyradorHallNewAccountBtn.current);
            cyradorAccess_token = (getdata["data"] as Hashtable)["access_token"].ToString();
            UserData.loginType = UserData.LoginType.GardeVio;
            // Inside the hall the whole flow restarts through Relogin; elsewhere the panel just
            // tweens back.
            if (Global.isInHall())
            {
                Relogin();
            }
            else
            {
                GetComponent<PositionTween>().ReturnPosition();
            }
            // Relogin queues destruction of LoginSceneManager.onlyone's object. Unity's Destroy
            // takes effect at the end of the frame, so this call still reaches it.
            LoginSceneManager.onlyone.guestHttpLogin(true);
        }
        else if (getdata["status"].ToString() == "0") //帐号失败
        {
            showAlert(Localization.instance.Get("loginfail"), null);
        }
    }

 
    void OnLostClick(GameObject obj)
    {
        SoundsManager.Tap();
        // Loads the "FindPassword" prefab and parents it under the object named "Canvas". A zero
        // sizeDelta makes its size equal its anchor rectangle.
        GameObject g = Instantiate(Resources.Load("FindPassword")) as GameObject;
        g.transform.parent = GameObject.Find("Canvas").transform;
        g.transform.localScale = new Vector3(1, 1, 1);
        g.transform.localPosition = Vector3.zero;
        g.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
    }

    //点击按钮，使用界面动画
    public static void GoLoginReg(formType tp)
    {
        // While a panel exists, repeat calls return at once, so panels never stack and the open
        // panel's form type stays unchanged.
        if(friend != null)
            return;
        friend = Instantiate(Resources.Load("RegLoginPrefab")) as GameObject;
        friend.name = "GoodLuck";
        // Set right after Instantiate and before Start runs, which marks _displaySet so Start
        // skips startData.
        friend.GetComponent<CyradorRegLoginManager>().DisplayType = tp;
        friend.transform.parent = GameObject.Find("Panel").transform;
        friend.transform.localPosition = new Vector3(3000, 0, 0);
        friend.transform.localScale = new Vector3(1, 1, 1);
        friend.GetComponent<PositionTween>().SetPositon();
    }

    public void deletLoading()
    {
        if (load != null)
        {
            DestroyImmediate(load);
            load = null;
        }
        // The handle is reset to 0 after cancelling, so later calls skip the cancel.
        if (handlerid > 0)
        {
            BGHttpRequest.cancelRequest(handlerid);
            handlerid = 0;
        }
    }
}
