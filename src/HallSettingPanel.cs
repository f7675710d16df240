/*
 * Runs the settings panel, exposed through a singleton set in Awake. Start adds a press-scale
 * effect to three buttons, subscribes the click handlers and fills the panel through StartData;
 * OnDestroy unsubscribes them. listener dispatches on the clicked object's name, and the sub
 * panels are children of maskPanel that slide in and out by index. backButtState records whether a
 * sub panel is open. Sound and music are toggled by the parity of counters kept in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HallSettingPanel : MonoBehaviour {
    public static HallSettingPanel intance = null;
    public EventTriggerListener closePanel;
    public EventTriggerListener backButt;
    public EventTriggerListener logout;
    public EventTriggerListener soundButt;
    public EventTriggerListener volumeButt;
    public EventTriggerListener taqButt;
    public EventTriggerListener editButt;
    public EventTriggerListener loginButt;
    public Transform maskPanel;
    public Text loginTip;
    public Text emailText;
    public Text taqText;
    public Text virText;
    /// <summary>
    /// mainSetUI means the main list (child 0) is showing; subSetUI means a sub panel is open and
    /// the back button is visible.
    /// </summary>
    public enum BackButtState { mainSetUI, subSetUI };
    public BackButtState backButtState;

    /// <summary>
    /// The parity of each counter sets the state: odd means on and even means off. Each click adds
    /// one.
    /// </summary>
    private int flagSound = 0;
    private int flagVolume = 0;
    /// <summary>
    /// Index of the sub panel last shown; -1 until showPanel runs.
    /// </summary>
    private int currentPanelId = -1;

    void Awake()
    {
        intance = this;
    }
    // Use this for initialization
    void Start()
    {
        backButtState = BackButtState.mainSetUI;
        FPanelHelper.ButtEnlargeAnim(logout.gameObject, new Vector3(0.95f, 0.95f, 0.95f), 0.07f);
        FPanelHelper.ButtEnlargeAnim(loginButt.gameObject, new Vector3(0.95f, 0.95f, 0.95f), 0.07f);
        FPanelHelper.ButtEnlargeAnim(backButt.gameObject, new Vector3(0.95f, 0.95f, 0.95f), 0.07f);
        closePanel.onClick += close;
        backButt.onClick += listener;
        logout.onClick += listener;
        soundButt.onClick += listener;
        volumeButt.onClick += listener;
        taqButt.onClick += listener;
        editButt.onClick += listener;
        loginButt.onClick += listener;

        StartData();
    }

    /// <summary>
    /// Each listener is removed only if its reference is still non-null.
    /// </summary>
    void OnDestroy()
    {
        if (closePanel != null)
        {
            closePanel.onClick -= close;
        }
        if (backButt != null)
        {
            backButt.onClick -= listener;
        }
        if (logout != null)
        {
            logout.onClick -= listener;
        }
        if (soundButt != null)
        {
            soundButt.onClick -= listener;
        }
        if (volumeButt != null)
        {
            volumeButt.onClick -= listener;
        }
        if (taqButt != null)
        {
            taqButt.onClick -= listener;
        }
        if (editButt != null)
        {
            editButt.onClick -= listener;
        }
        if (loginButt != null)
        {
            loginButt.onClick -= listener;
        }

    }
    //事件监听
    void listener(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        SoundsManager.Tap();
        // Dispatch depends on the scene's GameObject names, so renaming an object there stops its
        // case from matching.
        switch (obj.name)
        {
            case "backButton":
                // Back acts only while a sub panel is open: the state is reset before
                // showPanel(0), so the back button gets hidden.
                if (backButtState == BackButtState.subSetUI)
                {
                    backButtState = BackButtState.mainSetUI;
                    hidePanel(currentPanelId);
                    showPanel(0);
                }
                break;
            case "logOutButt":
                QuitButtonScript.OnClick();
                break;
            case "volumeButt":
                flagVolume++;
                ControlVolume(obj.transform);
                break;
            case "soundButt":
                flagSound++;
                ControlSound(obj.transform);
                break;
            case "editTitleBg":
                // The state is set to subSetUI before showPanel, which reads it to decide whether
                // the back button is visible.
                backButtState = BackButtState.subSetUI;
                backButt.gameObject.SetActive(true);
                hidePanel(0);
                showPanel(1);
                break;
            case "TaqTitleBg":
                backButtState = BackButtState.subSetUI;
                backButt.gameObject.SetActive(true);
                taqText.enabled = true;
                hidePanel(0);
                showPanel(2);
                break;
			case "QQOrfacebookButt":
				// The current session is quit first, then QQ login is used in China and Facebook
				// login elsewhere.
				QuitButtonScript.OnClick ();
				if (LocaleManager.currentCountry == LocaleManager.Country.CHINA) {
					QQPlugin.login ();
				}
				else if (LocaleManager.currentCountry == LocaleManager.Country.OTHER) {
					FacebookPlugin.login ();
				}
				break;
        }
    }
    //关闭设置面板
    void close(GameObject obj)
    {
        SoundsManager.Tap();
        // Routing through listener returns an open sub panel to the main list before the panel is
        // deactivated; this plays the tap sound a second time.
        listener(backButt.gameObject);
        this.gameObject.SetActive(false);
    }
    //切出界面
    void showPanel(int index = -1)
    {
        // An index outside maskPanel's children is ignored. Otherwise the child is placed at x 822
        // and tweened to 0 over 0.3 s, and its index is stored.
        int count = maskPanel.childCount;
        if (index >= 0 && index < count)
        {
            SoundsManager.LEVEL_UP();
            backButt.gameObject.SetActive(backButtState == BackButtState.mainSetUI ? false : true);
            currentPanelId = index;
            Vector3 v3 = maskPanel.GetChild(index).localPosition;
            maskPanel.GetChild(index).localPosition = new Vector3(822, v3.y, 0);
            maskPanel.GetChild(index).DOLocalMoveX(0, 0.3f);
        }
    }
    //切出界面
    void hidePanel(int index = -1)
    {
        // The child is snapped to x 0 and then tweened off to -2000 over 0.5 s; out-of-range
        // indexes are ignored.
        int count = maskPanel.childCount;
        if (index >= 0 && index < count)
        {
            Vector3 v3 = maskPanel.GetChild(index).localPosition;
            maskPanel.GetChild(index).localPosition = new Vector3(0, v3.y, 0);
            maskPanel.GetChild(index).DOLocalMoveX(-2000, 0.5f);
        }
    }
    //控制开关声音

    void ControlSound(Transform trans)
    {
        float view_offPosx = 0;

        // Example: a stored 1 means on; one click makes it 2, so sound goes off. The counter keeps
        // growing, but only its parity matters.
        if (flagSound % 2 == 1)
        {
            view_offPosx = trans.FindChild("onText").localPosition.x;
            SoundsManager.setSoundVolume(1.0f);
        }
        else if (flagSound % 2 == 0)
        {
            view_offPosx = trans.FindChild("offText").localPosition.x;

            SoundsManager.setSoundVolume(0.0f);
        }
        PlayerPrefs.SetInt("flagSound", flagSound);
        // The knob slides to the x of the "onText" or "offText" child.
        trans.FindChild("Image").DOLocalMoveX(view_offPosx, 0.2f);
    }
    //控制背景声音
    void ControlVolume(Transform trans)
    {
        float view_offPosx = 0;
        if (flagVolume % 2 == 1)
        {
            view_offPosx = trans.FindChild("onText").localPosition.x;
            SoundsManager.setMusicVolume(1.0f);
        }
        else if (flagVolume % 2 == 0)
        {
            view_offPosx = trans.FindChild("offText").localPosition.x;
            SoundsManager.setMusicVolume(0.0f);
        }
        // The count is stored so StartData can restore the music state on the next start.
        PlayerPrefs.SetInt("flagVolume", flagVolume);
        trans.FindChild("Image").DOLocalMoveX(view_offPosx, 0.2f);
    }
    //赋值
    void StartData()
    {
        backButt.gameObject.SetActive(false);
        taqText.text = Localization.instance.Get("BlackjackIntroduce");
		taqText.GetComponent<TextWidth>().refashGridHight();
		taqText.enabled = false;

        virText.text = " BlackJack Reveloation " + Configs.version;

        // Both default to 1, so sound and music start on the first run. Stored values are applied
        // without incrementing them.
        flagSound = PlayerPrefs.GetInt("flagSound", 1);
        flagVolume = PlayerPrefs.GetInt("flagVolume", 1);

        ControlSound(soundButt.transform);
        ControlVolume(volumeButt.transform);

        // Guest and GardeVio logins show a tip, and GardeVio also shows the saved email. Facebook
        // and QQ logins hide the login button.
        if (UserData.loginType == UserData.LoginType.GUEST)
        {
            loginTip.text = Localization.instance.Get("guestL");
            emailText.text = string.Empty;
        }
        else if (UserData.loginType == UserData.LoginType.GardeVio)
        {
            loginTip.text = Localization.instance.Get("gardevio");
            emailText.text = PlayerPrefs.GetString("loginEmail", string.Empty);
        }
        else if (UserData.loginType == UserData.LoginType.FACEBOOK)
        {
            loginButt.gameObject.SetActive(false);
            emailText.text = string.Empty;
        }
        else if (UserData.loginType == UserData.LoginType.QQ)
        {
            loginButt.gameObject.SetActive(false);
            emailText.text = string.Empty;
        }

        // The country picks the login button's icon and label, matching the QQ or Facebook login
        // in listener.
        if (LocaleManager.currentCountry == LocaleManager.Country.CHINA)
        {
            loginButt.transform.FindChild("qqImage").gameObject.SetActive(true);
            loginButt.transform.FindChild("faceImage").gameObject.SetActive(false);
            loginButt.transform.FindChild("Text").GetComponent<Text>().text = Localization.instance.Get("qqL");
        }
        else if (LocaleManager.currentCountry == LocaleManager.Country.OTHER)
        {
            loginButt.transform.FindChild("qqImage").gameObject.SetActive(false);
            loginButt.transform.FindChild("faceImage").gameObject.SetActive(true);
            loginButt.transform.FindChild("Text").GetComponent<Text>().text = Localization.instance.Get("facebookL");
        }
    }
}
