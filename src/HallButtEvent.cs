/*
 * Wires the hall's menu buttons to one shared click handler, which picks an action from the
 * clicked object's name. Prop, shop, friend and settings panels already exist in the scene and are
 * activated and tweened into place. Email and activity panels are cloned from Resources under the
 * Canvas, sized to the UI root and popped open. Every action except the shop then closes the hall
 * menu through CloseMenuPanel.
 */
using System;
using DG.Tweening;
using Cyrador.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HallButtEvent : MonoBehaviour {

    /// <summary>
    /// Set in Awake so other scripts can reach the live instance; a later instance overwrites it.
    /// </summary>
    public static HallButtEvent intance = null;
   
    public EventTriggerListener ShopButt;
    public EventTriggerListener propButt;
    public EventTriggerListener emailButt;
    public EventTriggerListener activeButt;
    public EventTriggerListener friendButt;
    public EventTriggerListener setButt;
    public EventTriggerListener helpButt;
    public EventTriggerListener signButt;

    public EventTriggerListener closeButt;

    public GameObject setPanel;
    public GameObject activePanel;
    public GameObject friendPanel;
    public GameObject emailPanel;
    public GameObject PropPanel;
    public GameObject shopPanel;


    void Awake()
    {
        intance = this;
    }


    void Start () {

        FPanelHelper.ButtEnlargeAnim(ShopButt.gameObject, new Vector3(0.95f, 0.95f, 0.95f), 0.07f);

        if (HallInfo.instance.player.show_agent == 0) {
            signButt.GetComponent<RectTransform>().anchoredPosition = new Vector2(-170,-55);
        }
        // Each subscription here has a matching removal in OnDestroy, so adding a button means
        // updating both.
        ShopButt.onClick += listener;
        propButt.onClick += listener;
        emailButt.onClick += listener;
        activeButt.onClick += listener;
        friendButt.onClick += listener;
        setButt.onClick += listener;
        signButt.onClick += listener;
        closeButt.onClick += CloseMenuPanel;

        signButt.gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        ShopButt.onClick -= listener;
        propButt.onClick -= listener;
        emailButt.onClick -= listener;
        activeButt.onClick -= listener;
        friendButt.onClick -= listener;
        setButt.onClick -= listener;
        signButt.onClick -= listener;
        closeButt.onClick -= CloseMenuPanel;
    }




    public void listener(GameObject obj)
    {

        // The shop button skips the tap here; ShopButt already has ButtEnlargeAnim from Start,
        // which plays a tap on press.
        if (!obj.name.Equals("shopButton")) {
            SoundsManager.Tap();
        }

        // Cases match GameObject names, so renaming a button in the scene drops its action without
        // any error.
        switch(obj.name)
        {

            case "PropButton":
                PropPanel.SetActive(true);

                // Selects the prop tab through the mall manager's own handler, when that manager
                // exists.
                if (HallMallManger.intance) {
                    HallMallManger.intance.proplistener(HallMallManger.intance.propButt.gameObject);
                }

                PropPanel.GetComponent<PositionTween>().SetPositon();
                CloseMenuPanel(obj);
                break;
            case "EmailButton":
                GameObject emailPanel = FPanelHelper.CloneObj(GameObject.Find("Canvas").transform, "HallEmailPanel");
                float emailW = UGUI_RootHelper.intance.mRootWidth;
                float emailH = UGUI_RootHelper.intance.mRootHight;

                // Sized to the UI root's full width and height so the clone covers the screen
                // before its pop animation.
                emailPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(emailW, emailH);
                FPEmailManager emailManager = emailPanel.GetComponent<FPEmailManager>();

                FPanelHelper.OpenPanelAnim(emailPanel);
                CloseMenuPanel(obj);
                break;
            case "ActiveButton":
                GameObject hallAcitePanel = FPanelHelper.CloneObj(GameObject.Find("Canvas").transform, "hallActivetypanel");
                float hallW = UGUI_RootHelper.intance.mRootWidth;
                float hallH = UGUI_RootHelper.intance.mRootHight;

                hallAcitePanel.GetComponent<RectTransform>().sizeDelta = new Vector2(hallW, hallH);


                FPanelHelper.OpenPanelAnim(hallAcitePanel);
                CloseMenuPanel(obj);
                break;
            case "shopButton":    //商城
                shopPanel.SetActive(true);
                shopPanel.GetComponent<PositionTween>().SetPositon();
                // The shop is the one action that leaves the hall menu open.
                shopPanel.GetComponent<HallShopManger>().showPanel(true);
                break;
            case "FriendButton":
                friendPanel.SetActive(true);
                friendPanel.GetComponent<PositionTween>().SetPositon();

                if (HallFriendManger.intance) {
                    HallFriendManger.intance.showLoading();
                }


                //延迟 以免网络慢没有接到信息时显示空
                FrameDelayCall.AddTime(() => {
                    if (HallFriendManger.intance) {
                        HallFriendManger.intance.ShowPanel(true);
                    }
                }, 0.5f);

                CloseMenuPanel(obj);
                break;

            case "SetButton":
                setPanel.SetActive(true);
                CloseMenuPanel(obj);
                break;

            // These names are recognised but have no action; signButt is subscribed, so its clicks
            // end here after the tap sound.
            case "hallHelpButt":
                break;

            case "hallSignButt":
                break;
        }

    }

    private void CloseMenuPanel(GameObject obj) {
        // Does nothing without a live HallMenu. closeButt calls this directly, and the obj
        // argument is not used.
        if (HallMenu.intance != null)
        {
            HallMenu.flag = 1;
            HallMenu.intance.listener(null);
        }
    }

}
