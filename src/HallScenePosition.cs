/*
 * Fits the hall layout to the device when the scene starts. The background is scaled to the screen
 * size and then made pixel-perfect. On iPad the logo bar's buttons and logo are anchored to the
 * bottom edge with +40 offsets; on iPhone they go to the top edge with -40 offsets. On other
 * devices the anchors keep their scene settings.
 */
using UnityEngine;

public class HallScenePosition : MonoBehaviour {

    public GameObject logoBar;
    public GameObject buttonBar;
    public GameObject hoticon;
    public GameObject MenuButtton;
    public UISprite hallBg;

    // Use this for initialization
    void Start()
    {

        if (hallBg != null)
        {
            hallBg.transform.localScale = new Vector3(Screen.width, Screen.height, 0);
            hallBg.MakePixelPerfect();
        }

        if (Base.IOS_IPAD)
        {
            FindChild(logoBar, "EmailButton", new Vector2(-283, 40), UIAnchor.Side.BottomRight, true);
            FindChild(logoBar, "HelpButton", new Vector2(-205, 40), UIAnchor.Side.BottomRight, true);
            FindChild(logoBar, "RegLoginButton", new Vector2(-90, 40), UIAnchor.Side.BottomRight, true);
            // SignButton takes the same offset as RegLoginButton, so the two share one spot.
            FindChild(logoBar, "SignButton", new Vector2(-90, 40), UIAnchor.Side.BottomRight, true);

            FindChild(logoBar, "Sprite (hall_logo)", new Vector2(170, 40), UIAnchor.Side.BottomLeft, true);
        }
        else if(Base.IOS_IPHONE)
        {
            FindChild(logoBar, "EmailButton", new Vector2(-283, -40), UIAnchor.Side.TopRight, true);
            FindChild(logoBar, "HelpButton", new Vector2(-205, -40), UIAnchor.Side.TopRight, true);
            FindChild(logoBar, "RegLoginButton", new Vector2(-90, -40), UIAnchor.Side.TopRight, true);
            FindChild(logoBar, "SignButton", new Vector2(-90, -40), UIAnchor.Side.TopRight, true);
            FindChild(logoBar, "Sprite (hall_logo)", new Vector2(170, -40), UIAnchor.Side.TopLeft, true);
        }
    }

    /// <summary>
    /// isChildGameobject:是否是子物体
    /// </summary>
    public void FindChild(GameObject obj, string str, Vector2 pos, UIAnchor.Side type, bool is_childGameobject)
    {
		if (Global.isInGame())
        {

            UIWidget gameBg = BGTools.FindChild(GameObject.Find("GamePanel"), "GameDesk").GetComponent<UISprite>();
            obj.transform.FindChild(str).GetComponent<UIAnchor>().widgetContainer = gameBg;
        }
		if (Global.isInHall())
		{
			
		}

        if (is_childGameobject)
        {
            obj.transform.FindChild(str).GetComponent<UIAnchor>().relativeOffsetPixel = pos;
            obj.transform.FindChild(str).GetComponent<UIAnchor>().side = type;

        }
        else
        {
            obj.GetComponent<UIAnchor>().relativeOffsetPixel = pos;
            obj.GetComponent<UIAnchor>().side = type;
        }
    }
   
}
