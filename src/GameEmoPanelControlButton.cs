/*
 * Opens and closes the emoji panel. Each toggle flips isExpend, swaps the open or closed sprite,
 * and activates or deactivates every child of parentPanel. This button's own object is set active
 * in both branches, so it stays visible to be clicked again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
//表情按钮
public class GameEmoPanelControlButton : MonoBehaviour {

    public UISprite backgroundSprite;//背景图片
    public bool isExpend;//是否展开了
    public GameObject parentPanel;

    public void OnClick()
    {
        showPanel(!isExpend);
    }
    /// <summary>
    /// showPanel stores isShow into isExpend, so OnClick passes the negated current state
    /// to flip it.
    /// </summary>
    public void showPanel(bool isShow)
    {
        isExpend = isShow;
        if (isShow)
        {
            backgroundSprite.spriteName = "gameScene_chatEmoOpen_button";
            Transform buttonTransform = parentPanel.GetComponent<Transform>();
            foreach (Transform child in buttonTransform)
            {
                child.gameObject.SetActive(true); //显示 表情按钮
            }
            gameObject.SetActive(true);
            // Calls GameEmoManager on parentPanel, so that panel must carry the component.
            parentPanel.GetComponent<GameEmoManager>().showBuyButton();
        }
        else
        {
            backgroundSprite.spriteName = "gameScene_chatEmoClose_button";
            Transform buttonTransform = parentPanel.GetComponent<Transform>();
            
            foreach (Transform child in buttonTransform)
            {
                child.gameObject.SetActive(false); //隐藏 表情按钮
            }
            gameObject.SetActive(true);
        }
    }

}
