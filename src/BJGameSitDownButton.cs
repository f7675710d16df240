/*
 * Seat button that, when clicked, asks the scene's BJPlayerManager to seat the player at this
 * button's seat index. On Start it picks the English or Chinese icon from the current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class BJGameSitDownButton : MonoBehaviour
{
    //在不同语言模式下有不同的样式，现在针对中英文，该button中有两个icon(sit_ch(中文)，sit_en(英文)),显示时开启相应icon,其他关闭
    public Image sit_en;
    public Image sit_ch;
    /// <summary>
    /// Seat index handed to sitDownButtonClicked; it stays -1 until the pos setter is called.
    /// </summary>
    private int Pos = -1;

    public int pos
    {
        set { Pos = value; }
        get { return Pos; }
    }

    private void Start()
    {
        UUIEventListener.Get(gameObject).onClick += delegate(GameObject go)
        {
            GameObject.Find("GameSceneManager").GetComponent<BJPlayerManager>().sitDownButtonClicked(pos);
        };

        FPanelHelper.ButtEnlargeAnim(gameObject, new Vector3(0.95f, 0.95f, 0.95f), 0.07f);

        if (Localization.instance.currentLanguage == "en_US") //判断当前语言为英文则开启 英文icon
        {
            sit_ch.enabled = false;
            sit_en.enabled = true;
        }
        else //其余语言开启中文icon
        {
            sit_ch.enabled = true;
            sit_en.enabled = false;
        }
    }
}
