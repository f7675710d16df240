/*
 * Hides the game options and plays the hall menu's "UP" exit animation on click, but only when
 * Base.IOS_IPHONE or Base.IOS_IPAD is set; otherwise the click does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BJChangeTableButton1 : MonoBehaviour
{
    public GameObject MenuButton;
    void OnClick()
    {
        if (!(Base.IOS_IPHONE || Base.IOS_IPAD))
        {
            return;
        }

        HallMenu.flag = 0;
        //首先播放界面退出动画
        HallMenu.intance.gameObject.GetComponent<Animation>().Play("UP");

        gameObject.transform.parent.gameObject.GetComponent<BJGameOptionsController>().hide();
        gameObject.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = false;
    }
}
