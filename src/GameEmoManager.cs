/*
 * Runs the in-game emoji panel, which has three tabs of emoji buttons. Normal emojis are free,
 * while the special (type 8) and god-card (type 7) sets are darkened unless a purchase in
 * HallInfo.smileArr is still valid. The type of the selected tab becomes currentType and is sent
 * with the emoji index over the socket. Incoming emoji events are parsed from JSON by
 * handleEmoData and played as an animation at the sender's seat. Awake publishes the instance
 * through the static intance field.
 */
using UnityEngine;
using System.Collections;
using Cyrador.Game;
using DG.Tweening;
public class GameEmoManager : MonoBehaviour {
    public enum TYPE
    {
        NORMAL = 0,
        GOD_POKER = 7,
        SPECIAL = 8,
    }

    public int currentType;

    public UUIEventListener boxImage;

    public UUIEventListener EmoButt1;

    public UUIEventListener EmoButt2;

    public UUIEventListener EmoButt3;

    public Transform EmoGrid1;
    public Transform EmoGrid2;
    public Transform EmoGrid3;

    GameObject selectButt;

    GameObject selectEmoGrid;

    public int indexType = -1;

    public static GameEmoManager intance = null;
    void Awake()
    {
        intance = this;
    }
    // Use this for initialization
    void Start () {

        boxImage.onClick += closeOnClick;
        EmoButt1.onClick += ButtOnClick;
        EmoButt2.onClick += ButtOnClick;
        EmoButt3.onClick += ButtOnClick;


        // Tab 1 is selected before any other tab has been chosen, so the normal grid and type 0
        // are the starting state.
        ButtOnClick(EmoButt1.gameObject);

        initEmoButton();
    }
    /// <summary>
    /// Switches tabs by greying the previous button and hiding the previous grid's parent, then
    /// highlighting the clicked one. The mapping goes by object name, and tab 2 maps to SPECIAL (8)
    /// while tab 3 maps to GOD_POKER (7). An unmatched name leaves currentType unchanged and shows
    /// no grid.
    /// </summary>
    void ButtOnClick(GameObject obj)
    {
        if (selectButt != null)
        {
            BGTools.changeButtUI(selectButt.transform,false,Color.grey);
        }
        if (selectEmoGrid !=null)
        {
            selectEmoGrid.transform.parent.gameObject.SetActive(false);
        }

        selectButt = obj;
        BGTools.changeButtUI(obj.transform,true,Color.white);

        switch (obj.name)
        {
            case "EmoButt_1":
                currentType = (int)TYPE.NORMAL;
                EmoGrid1.transform.parent.gameObject.SetActive(true);
                selectEmoGrid = EmoGrid1.gameObject;
                break;
            case "EmoButt_2":
                currentType = (int)TYPE.SPECIAL;
                EmoGrid2.transform.parent.gameObject.SetActive(true);
                selectEmoGrid = EmoGrid2.gameObject;
                break;
            case "EmoButt_3":
                currentType = (int)TYPE.GOD_POKER;
                EmoGrid3.transform.parent.gameObject.SetActive(true);
                selectEmoGrid = EmoGrid3.gameObject;
                break;
        }
    }
    public void closeOnClick(GameObject obj)
    {
        SoundsManager.Tap();
        BJPlayerManager.instance.anim_3dParent.gameObject.SetActive(true);
        // Closes the panel by tweening it up to local Y 1000 over half a second instead of
        // deactivating it.
        transform.DOLocalMoveY(1000, 0.5f);
    }

    /// <summary>
    /// 购买的特殊表情是否已经到期
    /// </summary>
    /// <returns></returns>
    public bool checkBuyButton(int type)
    {
        if (HallInfo.instance.smileArr.size == 0)
        {
            return false;
        }
        for (int i = 0; i < HallInfo.instance.smileArr.size; i++)
        {
            SmileObj _smileObj = HallInfo.instance.smileArr[i];
            print("###ITME~TIME:" + "deadline" + _smileObj.deadline + "SystemTime" + HallInfo.instance.systime);
            if ((_smileObj.pid == type) && (_smileObj.deadline > HallInfo.instance.systime))
            {
                return true;
            }
        }
        return false;
    }

    public void initEmoButton()
    {
        // Prefab suffixes and button indices are 1-based, so i = 0 loads normEmoButt_1 and gets
        // index 1.
        for (int i = 0; i < 27; i++)
        {
            string emo_Prefab = "EmoAnimButtPrefab/normEmoButt_" + (i + 1);
            GameObject emoButton = FPanelHelper.CloneObj(EmoGrid1, emo_Prefab);
            emoButton.GetComponent<GameEmoButton>().index = i + 1;
            emoButton.GetComponent<GameEmoButton>().isBuyEmo = true;//第一个界面的表情都能正常使用
        }
        EmoGrid1.GetComponent<UpdateGrid_WidthOrHight>().gridlayoutGroup();


        // The purchase check runs once while the buttons are built, so a purchase or expiry
        // afterwards does not change their state here.
        bool isBuyGodSmile = checkBuyButton(7);//判读是否买了，神牌表情
        bool isBuySpecial = checkBuyButton(8);//判读是否买了，超级表情
        for (int i = 0; i < 20; i++)
        {
            string emo_Prefab = "EmoAnimButtPrefab/moFaEmoButt_" + (i + 1);
            GameObject emoButton = FPanelHelper.CloneObj(EmoGrid2, emo_Prefab);
            emoButton.GetComponent<GameEmoButton>().index = i + 1;
            emoButton.GetComponent<GameEmoButton>().isBuyEmo = isBuySpecial;
            if (!isBuySpecial)
            {
                emoButton.GetComponent<GameEmoButton>().toDark();
            }
        }
        EmoGrid2.GetComponent<UpdateGrid_WidthOrHight>().gridlayoutGroup();


        for (int i = 0; i < 20; i++)
        {
            string emo_Prefab = "EmoAnimButtPrefab/xuanWuEmoButt_" + (i + 1);
            GameObject emoButton = FPanelHelper.CloneObj(EmoGrid3, emo_Prefab);
            emoButton.GetComponent<GameEmoButton>().index = i + 1;
            emoButton.GetComponent<GameEmoButton>().isBuyEmo = isBuyGodSmile;
            if (!isBuyGodSmile)
            {
                emoButton.GetComponent<GameEmoButton>().toDark();
            }
        }
        EmoGrid3.GetComponent<UpdateGrid_WidthOrHight>().gridlayoutGroup();
    }

    public void emoClicked(int emoIndex)
    {
        // Only seats 0 to 5 may send emojis; any other position shows an error and closes the
        // panel.
        if (BJPlayerManager.selfPlayer.pos<0||BJPlayerManager.selfPlayer.pos>5)
        {
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("emoErrorStand", string.Empty));
            closeOnClick(null);
            return;
        }
        string json = "05SMIL" + emoIndex.ToString("00") + currentType + '\0';

        GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().sendEmo(currentType, emoIndex);

        closeOnClick(null);
    }

    /// <summary>
    /// Expects the keys nState, username, nSeat, nSmillieType and nSmillieID. A nonzero state shows
    /// an error only when username maps to a seat, and otherwise does nothing. State 0 creates the
    /// animation at the seat position, shifted 55 units left.
    /// </summary>
    public void handleEmoData(string emoDataStr)
    {
        Debug.LogError("emoDataStr---" + emoDataStr);
        Hashtable json = MiniJSON.jsonDecode(emoDataStr) as Hashtable;

        Debug.Log("handleEmoData==>"+ MiniJsonExtensions.toJson(json));

        int state = int.Parse(json["nState"].ToString());

        string username = (string)json["username"];

        int pos = BJPlayerManager.instance.getPos(username);
        if (pos != -1 && state != 0)
        {
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("emoError", string.Empty));
            return;
        }
        if (state == 0)
        {
            int nSeat = int.Parse(json["nSeat"].ToString());

            Transform gamePanelTrans = GameObject.Find("GamePanel").transform;
            int nSmillieType = int.Parse(json["nSmillieType"].ToString());
            int nSmillieID = int.Parse(json["nSmillieID"].ToString());

            string animPath = "EmoAnimPrefab/RunEmoAnimPrefab";

            GameObject animGif = FPanelHelper.CloneObj(gamePanelTrans, animPath);
            Vector3 babyPos = BJGameConfigs.getSeatPos(nSeat);
            animGif.transform.localPosition = new Vector3(babyPos.x - 55f, babyPos.y, 0f);

            // Only type 0 gets a GIF loaded, so other types create the animation object without
            // setting a file.
            if (nSmillieType == 0)
            {
                GifTexture emoGif = animGif.GetComponent<GifTexture>();
                // The ID is zero-padded to three digits after "1_", so 5 gives "1_005.gif" and 12
                // gives "1_012.gif".
                emoGif.m_GifFileName = "EmoAnimPrefab/1_" + nSmillieID.ToString("000") + ".gif";
                emoGif._playGifing = true;
                emoGif.GifInit();
                emoGif._playEndBack = (GameObject _obj) =>
                {
                };
                Debug.LogError("nSmillieID---" + nSmillieID);
            }
        }
    }


    public void emoAnimationDone(int index)
    {

    }


    public void showBuyButton()
    {
    }
}
