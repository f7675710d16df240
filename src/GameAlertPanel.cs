/*
 * Shows an alert prefab under the Anchor object, runs a stored callback when its OK button is
 * clicked, then destroys the panel. The static gameAlertPanel holds the most recently shown
 * instance.
 */
using UnityEngine;

public class GameAlertPanel : MonoBehaviour
{

    public delegate void OkButtonCallBack();
    public OkButtonCallBack okButtonCallBack;

    public UIButtonHelper okButtonHelper;

    public static GameObject gameAlertPanel = null;
    //初始化回调
    public void initDelegate(OkButtonCallBack callback)
    {
        okButtonCallBack = callback;
    }

    /// <summary>
    /// Subscribes while enabled and unsubscribes on disable, so a hidden panel gets no clicks.
    /// </summary>
    void OnEnable()
    {
        okButtonHelper.clickListener += OnOkButtonClick;
    }

    void OnDisable()
    {
        okButtonHelper.clickListener -= OnOkButtonClick;
    }

    public void OnOkButtonClick()
    {
        // initDelegate must have set the callback; it runs before the panel is destroyed.
        okButtonCallBack();
        DestroyImmediate(this.gameObject);
        gameAlertPanel = null;
    }

    public static void showAlertBox(string messageStr, OkButtonCallBack callback)
    {
            gameAlertPanel = (GameObject)Instantiate(Resources.Load("BJGameAlertPanel", typeof(GameObject)));
            gameAlertPanel.transform.parent = GameObject.Find("Anchor").transform;
            TweenFunc.OpenDaskAnimation(gameAlertPanel, 0.3f, 0.8f);
            gameAlertPanel.transform.localPosition = new Vector3(0, 0, -50.0f);
            gameAlertPanel.GetComponent<GameAlertPanel>().initDelegate(callback);

    }
}
