/*
 * Loads the props shop and the player's owned props from the purpose.php endpoint and builds NGUI
 * rows for both lists. Awake registers the instance, schedules DiamondListReq 20 frames later and
 * binds the player's stones and jjtimes to label setters. Each request shows a loading object,
 * which requestSuccessed, requestFail or a 20-second Invoke removes. The response tag picks the
 * parser: tag 1 fills the shop list and the owned list from one response, and tag 2 rebuilds only
 * the owned list after destroying the rows tracked in the static MyProp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FPPropManager : MonoBehaviour, BGIRequestResult
{
    /// <summary>
    /// Request tags passed to BGHttpRequest; requestSuccessed dispatches on the same tags.
    /// </summary>
    private const int diamondListTag = 1;
    private const int myDiamondListTag = 2;
    /// <summary>
    /// Assigned in Awake, so whichever instance wakes last replaces any earlier one.
    /// </summary>
    public static FPPropManager Instance = null;
    public GameObject diamondItemParent;
    public GameObject diamondItemPrefab;
    public GameObject mydiamondItemParent;
    public GameObject myDiamondItemPrefab;
    public UILabel Diamonds;
    public UILabel gemProp;
    /// <summary>
    /// Holds one loading object at a time; a second request sent before the first ends overwrites
    /// the reference, and DeleteLoad then removes only the newer one.
    /// </summary>
    private GameObject Loading;
    /// <summary>
    /// Owned entries in display order: diamond entries with pid 30, then card entries, then smile
    /// entries, then the remaining diamond entries.
    /// </summary>
    public List<FPPropInfo> myDiamondList = new List<FPPropInfo>();
    private List<FPPropInfo> diamondList = new List<FPPropInfo>();
    public List<FPPropInfo> myCaiDiamondList = new List<FPPropInfo>();

    /// <summary>
    /// Static, so every instance shares it; ShowMyDiamondItems1 destroys each object listed here
    /// before it builds new rows.
    /// </summary>
    public static List<GameObject> MyProp = new List<GameObject>();

    void Awake()
    {

        Instance = this;
        FrameDelayCall.Add(DiamondListReq, 20, this);
        // Maps the player's stones and jjtimes fields to the setGem and setDiamonds setters, which
        // ignore the value passed in and read the player object directly.
        obtarix.framework.data.binding.Binding.bind(Cyrador.Game.HallInfo.instance.player, this, new Hashtable{
            {"stones", "setGem"},
            {"jjtimes","setDiamonds"}
        });
       
    }


    /// <summary>
    /// Write-only and used only by the binding; the label shows the player's current stones,
    /// whatever value is assigned.
    /// </summary>
    public long setGem
    {
        set
        {
            gemProp.Text = Cyrador.Game.HallInfo.instance.player.stones.ToString();

        }
    }

    public int setDiamonds
    {
        set
        {
            Diamonds.Text = Cyrador.Game.HallInfo.instance.player.jjtimes.ToString();
        }
    }

    /// <summary>
    /// Stacks shop rows downward at y = 0, -76, -152 and so on, since num drops by 76 after each
    /// row; the third row (i = 2) lands at -152. Each row's own UIPanel is removed as soon as the
    /// row is created.
    /// </summary>
    private void ShowDiamondItems()
    {
        float num = 0f;
        for (int i = 0; i < diamondList.Count; i++)
        {
            GameObject gameObject = NGUITools.AddChild(this.diamondItemParent, this.diamondItemPrefab);

            // The label text read from the prefab is replaced a few lines later by the entry's
            // Pstones, which ShowDiamondItem receives as the price.
            string price = this.diamondItemPrefab.GetComponent<FPDiamondItemDr>().receiveBtn.transform.Find("Label").GetComponent<UILabel>().Text;

            gameObject.name = "Diamond_" + (i + 1);
            price = diamondList[i].Pstones;
            gameObject.GetComponent<FPDiamondItemDr>().ShowDiamondItem(this.diamondList[i], price);
            DestroyImmediate(gameObject.GetComponent<UIPanel>());
            gameObject.transform.localPosition = new Vector3(0f, num, 0f);
            num += -76f;
        }
    }

    /// <summary>
    /// Destroys every object listed in MyProp, then builds new rows from myDiamondList;
    /// DestroyImmediate removes the old rows at once, so the grid reposition sees only the new
    /// ones.
    /// </summary>
    public void ShowMyDiamondItems1()
    {
        for (int i = 0; i < MyProp.Count; i++)
        {
            DestroyImmediate(MyProp[i]);
        }
        ShowMyDiamondItems();
        this.mydiamondItemParent.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Adds one row per myDiamondList entry and records it in MyProp. Rows with pid 30 keep the
    /// clone's default name, and the others are named by index, e.g. MyDiamond_0. Positions come
    /// from the UIGrid reposition, not from fixed offsets as in ShowDiamondItems.
    /// </summary>
    private void ShowMyDiamondItems()
    {
        Debug.Log("---------lol---wow----ShowMyDiamondItems----------");
        for (int i = 0; i < myDiamondList.Count; i++)
        {
            GameObject gameObject = NGUITools.AddChild(this.mydiamondItemParent, this.myDiamondItemPrefab);
            gameObject.GetComponent<FPDiamondItemDr>().ShowMyDiamondItem(this.myDiamondList[i]);
            if (myDiamondList[i].Pid != "30")
            {
                gameObject.name = "MyDiamond_" + i;
            }
            DestroyImmediate(gameObject.GetComponent<UIPanel>());
            MyProp.Add(gameObject);
        }
        this.mydiamondItemParent.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Builds the same rows as ShowMyDiamondItems but leaves every row with the clone's default
    /// name.
    /// </summary>
    private void ShowMyDiamondItems2()
    {


        for (int i = 0; i < myDiamondList.Count; i++)
        {
            GameObject gameObject = NGUITools.AddChild(this.mydiamondItemParent, this.myDiamondItemPrefab);
            gameObject.GetComponent<FPDiamondItemDr>().ShowMyDiamondItem(this.myDiamondList[i]);
            DestroyImmediate(gameObject.GetComponent<UIPanel>());
            MyProp.Add(gameObject);
        }
        this.mydiamondItemParent.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// The response is parsed by AnalyzeDiamondListData, which needs props to be an array of at
    /// least six elements.
    /// </summary>
    public void DiamondListReq()
    {
        string url = Configs.HttpServerUrl + "/main/purpose.php?sessionKey=" + UserData.sessionKey;
        Debug.Log("DiamondListReq----" + Configs.HttpServerUrl + "/main/purpose.php");
        // The diamondListTag response fills both the shop list and the owned list.
        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, url, diamondListTag, 20f, false, false);
        // Resources.Load looks up the Load(login) prefab; keeping the spawned object in Loading
        // lets DeleteLoad remove it later.
        Loading = Instantiate(Resources.Load("Load(login)")) as GameObject;
        Invoke("DeleteLoad", 20f);


    }

    public void DiamondListReq1()
    {
        // Sends the session key as "sk", not "sessionKey" as in DiamondListReq, and uses
        // myDiamondListTag, which refreshes only the owned list.
        string url = Configs.HttpServerUrl + "/main/purpose.php?sk=" + UserData.sessionKey;
        Debug.Log("MyDiamondListReq------list =" + Configs.HttpServerUrl + "/main/purpose.php");
        BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, url, myDiamondListTag, 20f, false, false);
        Loading = Instantiate(Resources.Load("Load(login)")) as GameObject;
        Invoke("DeleteLoad", 20f);


    }

    /// <summary>
    /// Rebuilds diamondList in three passes: the third list adds only entries with pid 31 or 39,
    /// then every table in the second list, then every table in the first. diamondList is left
    /// untouched only when the first two lists are both null.
    /// </summary>
    private void ProcessDiamondListData(ArrayList diamondData, ArrayList diamondData1, ArrayList caiDiamondList)
    {
        if (diamondData == null && diamondData1 == null)
        {
            return;
        }
        diamondList.Clear();
        Hashtable hashtable = null;
        FPPropInfo fpPropInfo = null;


        if (caiDiamondList != null && caiDiamondList.Count > 0)
        {
            for (int i = 0; i < caiDiamondList.Count; i++)
            {
                FPPropInfo temp = new FPPropInfo();
                Hashtable data = caiDiamondList[i] as Hashtable;
                temp.Pid = data["pid"].ToString();
                // pid is read before the filter, so every entry in this list needs a pid key; the
                // other keys are read only for pid 31 or 39.
                if (temp.Pid == "31" || temp.Pid == "39")
                {
                    temp.Pid = data["pid"].ToString();
                    temp.Pchips = data["pchips"].ToString();
                    temp.Pstones = data["pstones"].ToString();
                    temp.Poristones = data["poristones"].ToString();
                    temp.Bonuscharms = data["bonuscharms"].ToString();
                    temp.Bonuschips = data["bonuschips"].ToString();
                    temp.Timelen = data["timelen"].ToString();
                    diamondList.Add(temp);
                }

            }
        }

        for (int i = 0; i < diamondData1.Count; i++)
        {
            hashtable = (diamondData1[i] as Hashtable);
            // Non-table entries are skipped, and table entries are expected to carry all seven
            // keys read below.
            if (hashtable != null)
            {
                fpPropInfo = new FPPropInfo();
                fpPropInfo.Pid = hashtable["pid"].ToString();
                fpPropInfo.Pchips = hashtable["pchips"].ToString();
                fpPropInfo.Pstones = hashtable["pstones"].ToString();
                fpPropInfo.Poristones = hashtable["poristones"].ToString();
                fpPropInfo.Bonuscharms = hashtable["bonuscharms"].ToString();
                fpPropInfo.Bonuschips = hashtable["bonuschips"].ToString();
                fpPropInfo.Timelen = hashtable["timelen"].ToString();
                diamondList.Add(fpPropInfo);
            }
        }
        // Only this pass reads first_bonus, and it falls back to "0" when the key is absent.
        for (int i = 0; i < diamondData.Count; i++)
        {
            hashtable = (diamondData[i] as Hashtable);
            if (hashtable != null)
            {
                fpPropInfo = new FPPropInfo();
                fpPropInfo.Pid = hashtable["pid"].ToString();
                fpPropInfo.Pchips = hashtable["pchips"].ToString();
                fpPropInfo.Pstones = hashtable["pstones"].ToString();
                fpPropInfo.Poristones = hashtable["poristones"].ToString();
                fpPropInfo.Bonuscharms = hashtable["bonuscharms"].ToString();
                fpPropInfo.Bonuschips = hashtable["bonuschips"].ToString();
                if (hashtable.ContainsKey("first_bonus"))
                {
                    fpPropInfo.FirstBonus = hashtable["first_bonus"].ToString();
                }
                else
                {
                    fpPropInfo.FirstBonus = "0";
                }
                fpPropInfo.Timelen = hashtable["timelen"].ToString();
                diamondList.Add(fpPropInfo);
            }
        }

        ShowDiamondItems();
    }


    /// <summary>
    /// Fills myDiamondList in four passes. For example, diamond pids 30, 12, 30 with one card of
    /// pid 31 and amount 2, plus one smile entry, give the order 30, 30, 31, smile, 12. Cards are
    /// kept only when the amount key is present, its value parses above zero and the pid is 31 or
    /// 39.
    /// </summary>
    private void ProcessMyDiamondListData(ArrayList myDiamondData, ArrayList mySimleData, ArrayList myPaoguanData)
    {
        if (myDiamondData == null)
        {
            return;
        }
        myDiamondList.Clear();
        // Empties the tracking list without destroying any row objects it held.
        MyProp.Clear();
        Hashtable hashtable = null;
        Hashtable hashtable2 = null;
        Hashtable hashtable3 = null;
        FPPropInfo fpPropInfo = null;
        FPPropInfo fpPropInfo3 = null;

        for (int i = 0; i < myDiamondData.Count; i++)
        {
            hashtable = (myDiamondData[i] as Hashtable);
            if (hashtable != null && hashtable["pid"].ToString() == "30")
            {
                fpPropInfo = new FPPropInfo();
                fpPropInfo.Upid = hashtable["upid"].ToString();
                fpPropInfo.Uid = hashtable["uid"].ToString();
                fpPropInfo.Pid = hashtable["pid"].ToString();
                fpPropInfo.Bonuschips = hashtable["bonuschips"].ToString();
                fpPropInfo.Bonuscharms = hashtable["bonuscharms"].ToString();
                fpPropInfo.Type = hashtable["type"].ToString();
                fpPropInfo.Createdate = hashtable["createdate"].ToString();
                fpPropInfo.Deadline = hashtable["deadline"].ToString();
                fpPropInfo.Usertime = hashtable["usetime"].ToString();
                fpPropInfo.Amount = hashtable["amount"].ToString();
                fpPropInfo.Status = hashtable["status"].ToString();
                myDiamondList.Add(fpPropInfo);
            }


        }
        for (int j = 0; j < myPaoguanData.Count; j++)
        {
            hashtable3 = (myPaoguanData[j] as Hashtable);
            fpPropInfo = new FPPropInfo();
            Debug.Log("mypaoguandata--->" + hashtable3.toJson());
            // int.Parse expects amount to be an integer string; a zero or negative amount drops
            // the card.
            if (hashtable3 != null && hashtable3.ContainsKey("amount") && int.Parse(hashtable3["amount"].ToString()) > 0)
            {
                fpPropInfo3 = new FPPropInfo();
                fpPropInfo3.Pid = hashtable3["pid"].ToString();
                fpPropInfo3.Amount = hashtable3["amount"].ToString();

                if (fpPropInfo3.Pid == "31" || fpPropInfo3.Pid == "39")
                    myDiamondList.Add(fpPropInfo3);

            }


        }
        // Every smile entry is kept and carries only pid and deadline.
        for (int j = 0; j < mySimleData.Count; j++)
        {
            fpPropInfo = new FPPropInfo();
            hashtable2 = (mySimleData[j] as Hashtable);
            fpPropInfo.Pid = hashtable2["pid"].ToString();
            fpPropInfo.Deadline = hashtable2["deadline"].ToString();
            myDiamondList.Add(fpPropInfo);

        }

        // A second pass over the same diamond data adds the entries the first pass skipped, which
        // places all pid 30 entries ahead of the others.
        for (int i = 0; i < myDiamondData.Count; i++)
        {
            hashtable = (myDiamondData[i] as Hashtable);
            if (hashtable != null && hashtable["pid"].ToString() != "30")
            {
                fpPropInfo = new FPPropInfo();
                fpPropInfo.Upid = hashtable["upid"].ToString();
                fpPropInfo.Uid = hashtable["uid"].ToString();
                fpPropInfo.Pid = hashtable["pid"].ToString();
                fpPropInfo.Bonuschips = hashtable["bonuschips"].ToString();
                fpPropInfo.Bonuscharms = hashtable["bonuscharms"].ToString();
                fpPropInfo.Type = hashtable["type"].ToString();
                fpPropInfo.Createdate = hashtable["createdate"].ToString();
                fpPropInfo.Deadline = hashtable["deadline"].ToString();
                fpPropInfo.Usertime = hashtable["usetime"].ToString();
                fpPropInfo.Amount = hashtable["amount"].ToString();
                fpPropInfo.Status = hashtable["status"].ToString();
                myDiamondList.Add(fpPropInfo);
            }


        }
        Debug.Log("myPaoguanData----->" + myPaoguanData.Count + "myDiamondData=" + myDiamondData.Count);
        // Adds rows without destroying earlier ones; the myDiamondListTag path goes through
        // ShowMyDiamondItems1, which destroys them first.
        ShowMyDiamondItems();


    }











    /// <summary>
    /// 解析东西
    /// </summary>
    /// <param name="myDiamondData"></param>
    /// <param name="mysimlebaoData"></param>      
    /// <param name="myPaoguangcardDate"></param> 
    private void ProcessMyDiamondListData1(ArrayList myDiamondData, ArrayList mysimlebaoData, ArrayList myPaoguangcardDate)
    {
        if (myDiamondData == null)
        {
            return;
        }
        // MyProp is not cleared here, since ShowMyDiamondItems1 at the end reads it to destroy the
        // previous rows.
        myDiamondList.Clear();
        Hashtable hashtable = null;
        Hashtable hashtable2 = null;
        Hashtable hashtable3 = null;
        FPPropInfo fpPropInfo = null;
        FPPropInfo fpPropInfo3 = null;

        for (int i = 0; i < myDiamondData.Count; i++)
        {
            hashtable = (myDiamondData[i] as Hashtable);
            if (hashtable != null && hashtable["pid"].ToString() == "30")
            {
                fpPropInfo = new FPPropInfo();
                fpPropInfo.Upid = hashtable["upid"].ToString();
                fpPropInfo.Uid = hashtable["uid"].ToString();
                fpPropInfo.Pid = hashtable["pid"].ToString();
                fpPropInfo.Bonuschips = hashtable["bonuschips"].ToString();
                fpPropInfo.Bonuscharms = hashtable["bonuscharms"].ToString();
                fpPropInfo.Type = hashtable["type"].ToString();
                fpPropInfo.Createdate = hashtable["createdate"].ToString();
                fpPropInfo.Deadline = hashtable["deadline"].ToString();
                fpPropInfo.Usertime = hashtable["usetime"].ToString();
                fpPropInfo.Amount = hashtable["amount"].ToString();
                fpPropInfo.Status = hashtable["status"].ToString();
                myDiamondList.Add(fpPropInfo);
            }


        }
        for (int j = 0; j < myPaoguangcardDate.Count; j++)
        {
            hashtable3 = (myPaoguangcardDate[j] as Hashtable);
            // Unlike ProcessMyDiamondListData, cards are kept for any pid with an amount above
            // zero, and amount is read without a ContainsKey check.
            if (hashtable3 != null && int.Parse(hashtable3["amount"].ToString()) > 0)
            {
                fpPropInfo3 = new FPPropInfo();
                fpPropInfo3.Amount = hashtable3["amount"].ToString();
                fpPropInfo3.Pid = hashtable3["pid"].ToString();
                myDiamondList.Add(fpPropInfo3);

            }


        }

        Debug.Log("      pao  guan  ka1111111         " + Instance.myDiamondList.Count);

        for (int j = 0; j < mysimlebaoData.Count; j++)
        {
            fpPropInfo = new FPPropInfo();
            hashtable2 = (mysimlebaoData[j] as Hashtable);
            fpPropInfo.Pid = hashtable2["pid"].ToString();
            fpPropInfo.Deadline = hashtable2["deadline"].ToString();
            myDiamondList.Add(fpPropInfo);

        }


        for (int i = 0; i < myDiamondData.Count; i++)
        {
            hashtable = (myDiamondData[i] as Hashtable);
            if (hashtable != null && hashtable["pid"].ToString() != "30")
            {
                fpPropInfo = new FPPropInfo();
                fpPropInfo.Upid = hashtable["upid"].ToString();
                fpPropInfo.Uid = hashtable["uid"].ToString();
                fpPropInfo.Pid = hashtable["pid"].ToString();
                fpPropInfo.Bonuschips = hashtable["bonuschips"].ToString();
                fpPropInfo.Bonuscharms = hashtable["bonuscharms"].ToString();
                fpPropInfo.Type = hashtable["type"].ToString();
                fpPropInfo.Createdate = hashtable["createdate"].ToString();
                fpPropInfo.Deadline = hashtable["deadline"].ToString();
                fpPropInfo.Usertime = hashtable["usetime"].ToString();
                fpPropInfo.Amount = hashtable["amount"].ToString();
                fpPropInfo.Status = hashtable["status"].ToString();
                myDiamondList.Add(fpPropInfo);
            }


        }
        ShowMyDiamondItems1();


    }



    /// <summary>
    /// Returns silently on empty text or a JSON root that is not an object. The props value must be
    /// an array with at least six elements, since indexes 1, 2 and 5 are read.
    /// </summary>
    private void AnalyzeDiamondListData(string data)
    {
        Debug.Log("AnalyzeDiamondListData=" + data);
        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        Hashtable hashtable = MiniJSON.jsonDecode(data) as Hashtable;
        if (hashtable == null)
        {
            return;
        }
        ArrayList diamondData = hashtable["diamond"] as ArrayList; //钻石买的   老的
        ArrayList mySimleData = hashtable["smile"] as ArrayList;
        ArrayList myCardData = hashtable["amount"] as ArrayList;

        var caiDiamondData = hashtable["props"] as ArrayList;
        caiDiamondData = caiDiamondData[5] as ArrayList; //新的钻石买点


        var diamondData1 = hashtable["props"] as ArrayList;
        diamondData1 = diamondData1[1] as ArrayList; //元宝买的  

        var myCard = hashtable["props"] as ArrayList;
        myCard = myCard[2] as ArrayList; //泡馆卡

        // Arguments are matched by position: props[5] fills the first parameter, props[1] the
        // second and props[2] the third, which is filtered to pid 31 or 39.
        ProcessDiamondListData(caiDiamondData, diamondData1, myCard);//钻石买的  和元宝买的
        ProcessMyDiamondListData(diamondData, mySimleData, myCardData);//我的东西
    }


    /// <summary>
    /// Reads only the diamond, smile and amount arrays, so the shop list and its rows stay as they
    /// were.
    /// </summary>
    private void AnalyzeDiamondListData1(string data)
    {
        Debug.Log("AnalyzeDiamondListData1-------=" + data);
        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        Hashtable hashtable = MiniJSON.jsonDecode(data) as Hashtable;
        if (hashtable == null)
        {
            return;
        }

        ArrayList diamondData = hashtable["diamond"] as ArrayList;
        ArrayList mysimlepao = hashtable["smile"] as ArrayList;  //微笑表情包 
        ArrayList paoguangData = hashtable["amount"] as ArrayList;  //泡馆卡
        ProcessMyDiamondListData1(diamondData, mysimlepao, paoguangData);
    }




    public void requestSuccessed(string responeStr, int requestTag)
    {
        // The loading object is removed before parsing, so it goes away even when the parser
        // returns early; tags other than the two known ones are ignored.
        DeleteLoad();
        switch (requestTag)
        {
            case diamondListTag:
                AnalyzeDiamondListData(responeStr);
                break;

            case myDiamondListTag:
                AnalyzeDiamondListData1(responeStr);
                break;

        }
    }

    /// <summary>
    /// Both requests ask for TEXT, so no texture reaches this class.
    /// </summary>
    public void requestSuccessedTexture(UnityEngine.Texture texture, int requestTag)
    {
    }

    public void requestFail(int requestTag)
    {
        DeleteLoad();
    }

    /// <summary>
    /// Also called by the 20-second Invoke; once Loading is destroyed, Unity's null comparison
    /// makes later calls do nothing.
    /// </summary>
    public void DeleteLoad()
    {
        if (Loading != null)
        {
            DestroyImmediate(Loading);
        }
    }
}
