/*
 * Stretches the background and two line sprites to the screen on Start, and shrinks MM to 85% on
 * screens under 768 pixels tall. CommentUrl builds a feedback URL from the player's id, escaped
 * nickname and language, and opens it in an Android web view.
 */
using UnityEngine;

public class FP_BgSizeControl : MonoBehaviour {

    public UISprite bg;
    public UISprite line1;
    public UISprite line2;
    public GameObject MM;

	// Use this for initialization
    void Start()
    {
        if (bg != null)
        {
            // Scale is set in pixels, e.g. 1280 by 720 on a 1280x720 screen; the lines keep a
            // fixed height of 4.
            bg.transform.localScale = new Vector3(Screen.width, Screen.height, 0);
        }
        if (line1 != null)
        {
            line1.transform.localScale = new Vector3(Screen.width, 4, 0);
        }
        if (line2 != null)
        {
            line2.transform.localScale = new Vector3(Screen.width, 4, 0);
        }
        if (MM != null)
        {
            if (Screen.height < 768)
            {
                MM.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
            }
          
        }

    }
    public void CommentUrl()
    {
        int uid = Cyrador.Game.HallInfo.instance.player.uid;
        string uname = WWW.EscapeURL(Cyrador.Game.HallInfo.instance.player.nickname);
        string lang = LangPack.defaultLang;
        System.Random r = new System.Random();
        // Next has an exclusive upper bound, so rom falls between 100 and 9998 and is appended as
        // a bare query item.
        int rom = r.Next(100, 9999);

        int id = -1;
        if (lang == "en_US")
        {
            id = 83;
        }
        else
        {
            id = 54;
        }

        string url = "http://www.feedback.example/index.php/mobile/help?lang=" +
            lang + "&gid=6&uid=" + uid + "&uname=" + uname + "&pf=facebook" + "&id=" + id
                + "&" + rom;

        Debug.Log("***用户反馈*****" + url);
        // Calls startFeedbackWebView on the current Android activity with the URL;
        // AndroidJavaClass works only in an Android player.
        AndroidJavaClass aj = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = aj.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startFeedbackWebView", url);
    }
}
