/*
 * Wires the in-game menu, shop, chest, expression, chat and lotto buttons to click handlers with a
 * press-scale animation, and shows a loading overlay when the scene starts. The menu, expression
 * and chat panels are sized to the UGUI root and slid into place with DOTween. The shop instead
 * goes through its PositionTween and HallShopManger. deletLoading removes the overlay and cancels
 * any pending HTTP request recorded in handlerid.
 */
using UnityEngine;
using DG.Tweening;

using Cyrador.Game;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
public class BJGameButtsContral : MonoBehaviour
{

    public Transform shopPanel;           //商城
    public Transform chatMangerPanel;      //聊天界面

    public UUIEventListener menuButt;
    public UUIEventListener shopButt;
    public UUIEventListener chestButt;
    public UUIEventListener SendExpressButt;
    public UUIEventListener chatButt;
    public UUIEventListener lottoButt;

    GameObject load;
    int handlerid;

    void Start()
    {
        ShowLoading();
        FPanelHelper.ButtEnlargeAnim(menuButt.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.07f);
        FPanelHelper.ButtEnlargeAnim(shopButt.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.07f);
        FPanelHelper.ButtEnlargeAnim(chestButt.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.07f);
        FPanelHelper.ButtEnlargeAnim(SendExpressButt.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.07f);
        FPanelHelper.ButtEnlargeAnim(chatButt.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.07f);
        FPanelHelper.ButtEnlargeAnim(lottoButt.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.07f);
        menuButt.onClick += MenuClick;
        shopButt.onClick += ShopClick;
        chestButt.onClick += ChestClick;
        SendExpressButt.onClick += ExpressClick;
        chatButt.onClick += ChatClick;
        lottoButt.onClick += LottoClick;
    }
    public static BJGameButtsContral intance = null;
    void Awake()
    {
        intance = this;
    }
    void MenuClick(GameObject obj)
    {
        Transform Canvas = GameObject.Find("Canvas").transform;
        // Each click clones a new menuContrals prefab under Canvas, starts it at y 600 and slides
        // it linearly to 0 in 0.3 s.
        GameObject menuObj = FPanelHelper.CloneObj(Canvas, "GamePrefab/menuContrals");
        float rootWidth = UGUI_RootHelper.intance.mRootWidth;
        float rootHight = UGUI_RootHelper.intance.mRootHight;
        menuObj.GetComponent<RectTransform>().sizeDelta = new Vector2(rootWidth, rootHight);

        menuObj.transform.localPosition = new Vector3(0, 600, 0);
        menuObj.transform.DOLocalMoveY(0, 0.3f).SetEase(Ease.Linear);
    }

    void ShopClick(GameObject obj)
    {
        shopPanel.GetComponent<PositionTween>().SetPositon();
        shopPanel.GetComponent<HallShopManger>().showPanel(true);
    }

    void ChestClick(GameObject obj)
    {

    }

    void ExpressClick(GameObject obj)
    {
        // Hides the 3D animation parent, stretches the expression panel to the root size, then
        // slides it to y 0 in 0.5 s.
        BJPlayerManager.instance.anim_3dParent.gameObject.SetActive(false);
        float rootWidth = UGUI_RootHelper.intance.mRootWidth;
        float rootHight = UGUI_RootHelper.intance.mRootHight;
        GameObject gameEmo = GameEmoManager.intance.gameObject;
        gameEmo.GetComponent<RectTransform>().sizeDelta = new Vector2(rootWidth, rootHight);
        gameEmo.transform.DOLocalMoveY(0, 0.5f);
    }

    void ChatClick(GameObject obj)
    {
        // The panel is activated before it is sized and its main box image shown, then it slides
        // to y 0 over 0.5 s.
        chatMangerPanel.gameObject.SetActive(true);

        float rootWidth = UGUI_RootHelper.intance.mRootWidth;
        float rootHight = UGUI_RootHelper.intance.mRootHight;
        chatMangerPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(rootWidth, rootHight);

        chatMangerPanel.GetComponent<FloatChatManager>().boxMainImage.gameObject.SetActive(true);
        chatMangerPanel.DOLocalMoveY(0, 0.5f);
    }

    void LottoClick(GameObject obj)
    {

    }

    public void ShowLoading()
    {
        string text = Localization.instance.Get("NetworkAnomaly1");
        load = FPAlertDialog.showloading(this.transform, Vector2.zero, null, text);
        // The loading object is still created, but its image is made fully transparent.
        load.GetComponent<Image>().color = new Color(1, 1, 1, 0);
    }

    //销毁 loading
    public void deletLoading()
    {
        // Both steps clear their field afterwards, so a second call finds nothing to remove or
        // cancel. A handlerid of 0 or below means there is no request.
        if (load != null)
        {
            DestroyImmediate(load);
            load = null;
        }
        //取消http请求
        if (handlerid > 0)
        {
            BGHttpRequest.cancelRequest(handlerid);
            handlerid = 0;
        }
    }
}
