/*
 * Shows the special-room ranking panel and lets the player claim a reward. Start hides the list
 * and calls RequireTopUrl, which shows a loading dialog that can retry, keeps the request id, and
 * on a reply reveals the list and passes the JSON to CloneToplist. CloneToplist fills in the
 * record, the rank, the claim button's state and a grid of top players per room. The claim button
 * calls ReuqireUrl, which credits gold and stones to HallInfo.instance.player and opens a
 * RebateDialog listing what was received. deletLoading is shared by the reply handler and Close.
 */
using Cyrador.Game;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HallBastTop : MonoBehaviour
{

    /// <summary>
    /// Parent of the instantiated player rows; its own parent stays hidden until ranking data
    /// arrives.
    /// </summary>
    public GameObject listContral;
    public UUIEventListener requireButt;//领取按钮
    public UUIEventListener closeButt;
    public Text myRecord;
    public Text myTop;

    /// <summary>
    /// load is the loading dialog and handlerid the ranking request id; deletLoading resets them to
    /// null and 0.
    /// </summary>
    private GameObject load; 
    private int handlerid; 

    void Awake()
    {
        // Subscribed here and removed in OnDestroy.
        requireButt.onClick += ReuqireUrl;
        closeButt.onClick += Close;
    }
    void Start()
    {
        listContral.transform.parent.gameObject.SetActive(false);
        RequireTopUrl();
    }
    void OnDestroy()
    {
        closeButt.onClick -= Close;
        requireButt.onClick -= ReuqireUrl;
    }
    void Close(GameObject obj)
    {
        SoundsManager.Tap();
        // Clears the loading dialog and the stored request before the panel is destroyed.
        deletLoading();
        Destroy(gameObject);
    }

    private void CloneToplist(Hashtable tophash = null)
    {
        // Expects data to hold me_prize, the player's own result, and rooms_prize, a list of
        // player lists, one per room.
        int ret = System.Convert.ToInt32(tophash["ret"]);
        if (ret == 0)
        {

            Hashtable hash = (Hashtable)tophash["data"];
            Hashtable me_prize = (Hashtable)hash["me_prize"];
            int roomType = System.Convert.ToInt32(me_prize["room_type"]);        
            int rank = System.Convert.ToInt32(me_prize["rank"]);
            long changes = System.Convert.ToInt64(me_prize["changes"]);
            
            int award = System.Convert.ToInt32(me_prize["award"]);
            // A zero or negative total shows a plain 0 with no chip label.
            if (changes <= 0)
            {
                myRecord.text = Localization.instance.Get("myRecord") + "0";
            }
            else
            {
                myRecord.text = Localization.instance.Get("myRecord") + NumberUtil.formatAddDou(changes.ToString()) + " " + Localization.instance.Get("bast_chip");
            }


            // award 0 leaves the claim button active and white, and 1 disables and greys it; any
            // other value leaves the button as it was.
            if (award == 0)
            {
                requireButt.enabled = true;
                requireButt.GetComponent<Image>().color = Color.white;
            }
            else if (award == 1)
            {
                requireButt.enabled = false;
                requireButt.GetComponent<Image>().color = Color.grey;
            }

            // A rank of zero or below is shown as is; a positive rank goes through the myTopValue
            // format, so rank 3 fills its placeholder with 3.
            if (rank <= 0)
            {
                myTop.text = Localization.instance.Get("myTop") + rank;
            }
            else
            {
                myTop.text = Localization.instance.Get("myTop") + string.Format(Localization.instance.Get("myTopValue"), rank);
            }
            ArrayList rooms = (ArrayList)hash["rooms_prize"];
            // Rooms form columns 160 apart starting at x -180, and players form rows 110 apart
            // starting at y 130; the third player of the second room sits at (-20, -90).
            float x = -180f;
            for (int i = 0; i < rooms.Count; i++)
            {
                float y = 130f;
                // A null room still advances x, so later rooms keep their columns.
                if (rooms[i] == null)
                {
                    x += 160f;
                    continue;
                }
                ArrayList dirList = rooms[i] as ArrayList;
                for (int j = 0; j < dirList.Count; j++)
                {
                    Hashtable hashtable = dirList[j] as Hashtable;
                    if (hashtable == null)
                    {
                        continue;
                    }
                    HallBastTopPlayer.Player player = new HallBastTopPlayer.Player();
                    // Each row is instantiated from the TopPlayerName resource and placed under
                    // listContral at its grid position.
                    GameObject go = Instantiate(Resources.Load("TopPlayerName")) as GameObject;
                    go.transform.parent = listContral.transform;
                    go.transform.localScale = new Vector3(1f, 1f, 1f);
                    go.transform.localPosition = new Vector3(x, y, 0f);
                    HallBastTopPlayer PlayerInfo = go.GetComponent<HallBastTopPlayer>();

                    player.golds = System.Convert.ToInt64(hashtable["bonus_golds"]);
                    player.name = WWW.UnEscapeURL(System.Convert.ToString(hashtable["nickname"]));
                    Hashtable bonus = (Hashtable)hashtable["bonus"];
                    if (bonus == null)
                    {
                        continue;
                    }
                    int type = System.Convert.ToInt32(bonus["type"]);
                    // The prize text follows the bonus type: 2 is URL-unescaped text, 1 appends
                    // the gem label and 0 appends the chips label.
                    if (type == 2)
                    {
                        string cardStr = WWW.UnEscapeURL(System.Convert.ToString(bonus["value"]));
                        player.prize = cardStr;
                    }
                    else if (type == 1)
                    {
                        string cardStr = System.Convert.ToString(bonus["value"]) + " " + Localization.instance.Get("bastGem");
                        player.prize = cardStr;
                    }
                    else if (type == 0)
                    {
                        string cardStr = System.Convert.ToString(bonus["value"]) + " " + Localization.instance.Get("chips");
                        player.prize = cardStr;
                    }
                    // Hands the filled data to the row's HallBastTopPlayer component.
                    PlayerInfo._Player = player;
                    y -= 110f;
                }
                x += 160f;
            }
        }
    }
    /// <summary>
    /// Maps roomtype 1 to 4 to localized suit names; any other value gives an empty string.
    /// </summary>
    private string bastRoomName(int roomtype)
    {
        switch (roomtype)
        {
            case 1:
                return Localization.instance.Get("diamond");
            case 2:
                return Localization.instance.Get("club");
            case 3:
                return Localization.instance.Get("heart");
            case 4:
                return Localization.instance.Get("spade");
            default:
                return string.Empty;
        }
    }

    void ReuqireUrl(GameObject obj)
    {
        SoundsManager.Tap();
        FPanelHelper.ButtEnlargeAnim(obj, new Vector3(0.9f, 0.9f, 0.9f), 0.05f);
        // The claim request sends the session key as a query parameter, and the logged URL leaves
        // it out.
        string url = Configs.HttpServerUrl + "/main/special_rooms.php?ac=get&sessionKey=" + UserData.sessionKey;
        Debug.LogError("_____领取奖励Url_______" + Configs.HttpServerUrl + "/main/special_rooms.php?ac=get");
        BJRequestURL.RequestTextUrl(url, delegate(object data)
        {
            if (data == null)
                return;
            string str = data.ToString();
            if (string.IsNullOrEmpty(str))
                return;
            Hashtable ht = (Hashtable)MiniJSON.jsonDecode(str);
            if (ht == null)
            {
                return;
            }
            int ret = System.Convert.ToInt32(ht["ret"]);
            long golds = System.Convert.ToInt64(ht["golds"]);//玩家筹码
            int stones = System.Convert.ToInt32(ht["stones"]);//玩家钻石数
            // golds and stones are read before ret is checked but are applied only on success.
            if (ret == 0)
            {
                Hashtable bonus = (Hashtable)ht["bonus"];
                int type = System.Convert.ToInt32(bonus["type"]);
                string cardStr = string.Empty;
                RebateDialog.RebateChipsInfo chipsInfo = null;
                RebateDialog.RebateCardsInfo cardsInfo = null;
                RebateDialog.RebateStonesInfo stonsInfo = null;
                // The dialog gets a chips entry only for a positive gold amount, plus a stones or
                // card entry chosen by the bonus type.
                if (golds > 0)
                {
                    chipsInfo = new RebateDialog.RebateChipsInfo();
                    chipsInfo.golds = golds;
                }
                if (type == 1)
                {
                    int num = System.Convert.ToInt32(bonus["value"]);
                    stonsInfo = new RebateDialog.RebateStonesInfo();
                    stonsInfo.num = num;
                }
                else if (type == 2)
                {
                    Hashtable cards = (Hashtable)bonus["value"];
                    int pid = System.Convert.ToInt32(cards["pid"]);
                    int num = System.Convert.ToInt32(cards["num"]);
                    cardsInfo = new RebateDialog.RebateCardsInfo();
                    cardsInfo.num = num;
                    // A pid from 18 to 21 picks the card style; any other pid leaves _cardStyle at
                    // its default.
                    switch (pid)
                    {
                        case 18:
                            cardsInfo._cardStyle = RebateDialog.RebateCardsInfo.cardStyle.BlueCard;
                            break;
                        case 19:
                            cardsInfo._cardStyle = RebateDialog.RebateCardsInfo.cardStyle.GreenCard;
                            break;
                        case 20:
                            cardsInfo._cardStyle = RebateDialog.RebateCardsInfo.cardStyle.OrangeCard;
                            break;
                        case 21:
                            cardsInfo._cardStyle = RebateDialog.RebateCardsInfo.cardStyle.PurpleCard;
                            break;
                    }
                }
                // The reply's top-level golds and stones are added to the local totals whatever
                // the bonus type.
                HallInfo.instance.player.golds += golds;
                HallInfo.instance.player.stones += stones;
                // Disabling the button here matches the award 1 state that CloneToplist sets.
                requireButt.enabled = false;
                requireButt.GetComponent<Image>().color = Color.grey;
				float cardWidth = UGUI_RootHelper.intance.mRootWidth;
                float cardHight = UGUI_RootHelper.intance.mRootHight;
                Transform canvas = UnityEngine.GameObject.Find("Canvas").transform;
                // The reward dialog is created under Canvas at full root size and opened with the
                // panel animation.
                GameObject RebateIconTips = FPanelHelper.CloneObj(canvas, "RebateDialogPrefab");
                RebateIconTips.GetComponent<RectTransform>().sizeDelta = new Vector2(cardWidth, cardHight);
                FPanelHelper.OpenPanelAnim(RebateIconTips);
                string rebateTips = Localization.instance.Get("bast_rebateTips");
                RebateIconTips.GetComponent<RebateDialog>().ShowRebateIcon(rebateTips, chipsInfo, stonsInfo, cardsInfo);
            }

        });
    }

    private void RequireTopUrl()
    {
        string msg =  Localization.instance.Get("NetworkAnomaly");
        // The dialog's callback calls RequireTopUrl again, so a retry replaces load and handlerid
        // with new ones.
        load = FPAlertDialog.showloading(transform, Vector2.zero, delegate(GameObject go)
        {
            RequireTopUrl();
        },msg, false);
        string url = Configs.HttpServerUrl + "/main/special_rooms.php?ac=me&sessionKey=" + UserData.sessionKey;
        Debug.LogError("RequireTopUrl=" + Configs.HttpServerUrl + "/main/special_rooms.php?ac=me");
        handlerid = BJRequestURL.RequestTextUrl(url, delegate(object data)
        {
            // A null reply leaves the loading dialog up; any other reply reveals the list and
            // removes the dialog before parsing.
            if (data == null)
                return;
            listContral.transform.parent.gameObject.SetActive(true);
            deletLoading();
            string str = data.ToString();
            Hashtable ht = (Hashtable)MiniJSON.jsonDecode(str);
            Debug.Log("json == " + MiniJsonExtensions.toJson(ht));
            if (ht == null)
            {
                return;
            }
            int ret = System.Convert.ToInt32(ht["ret"]);
            if (ret == 0)
            {
                Hashtable hash = (Hashtable)ht["data"];
                Hashtable me_prize = (Hashtable)hash["me_prize"];
                int award = System.Convert.ToInt32(me_prize["award"]);
                // CloneToplist receives the whole reply, not just data, and checks ret again
                // itself.
                CloneToplist(ht);
            }
        });
    }

    public void deletLoading()
    {
        // Each part is reset after cleanup, so later calls do nothing until a new request sets
        // them.
        if (load != null)
        {
            DestroyImmediate(load);
            load = null;
        }
        if (handlerid > 0)
        {
            BGHttpRequest.cancelRequest(handlerid);
            handlerid = 0;
        }
    }
}
