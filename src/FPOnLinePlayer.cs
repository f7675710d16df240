/*
 * Manages the hall's online-player list and its friends-only view. Rows are created from
 * HallInfo.instance.onlineListSort, one per uid, and kept in sortOnlineItems by uid; friend rows
 * are also kept in OnlineFriend. Befirend records which view is showing. OnLineFriendInit hides
 * all rows and stacks only the friend rows, and a click on this tab shows every row again.
 * processOnlineInit rebuilds all rows from scratch and may mark the current coverflow table as
 * centred.
 */
using UnityEngine;
using Cyrador.Game;
using System.Collections.Generic;

public class FPOnLinePlayer : MonoBehaviour
{
    public GameObject listpanel;
    private UIGrid grid;
    private bool isOnlineListInited = false;

    /**
     * 在线好友列表
     */
    public List<GameObject> OnlineFriend = new List<GameObject>();

    /**
     * 其他在线玩家列表
     */
    public List<GameObject> OnlinePlayer = new List<GameObject>();
    public GameObject tmpObject;
    private GameObject tmp;

    protected Dictionary<int, GameObject> sortOnlineItems = new Dictionary<int, GameObject>();
    private int onLineListCount = 0;
    private bool Befirend = false;
    /// <summary>
    /// This value is negative so that each row sits 28 units below the one before; row 0 is at y 0
    /// and row 3 at y -84.
    /// </summary>
    private static int itemHeight = -28;

    // Use this for initialization
    void Start()
    {
        grid = listpanel.GetComponentInChildren<UIGrid>();
        FPanelData.statsMyFriend();
        this.gameObject.GetComponentInChildren<UISlicedSprite>().spriteName = "hallScene_onlineListActivity";
        // The list is built here only if the shared list already has entries; otherwise
        // processOnlineInit must be called later.
        if (HallInfo.instance.onlineListSort.Count > 0)
        {
            processOnlineInit();
        }
    }

    public void processOnlineInit()
    {
        isOnlineListInited = true;
       
        int count = HallInfo.instance.onlineListSort.Count;
        // DestroyImmediate removes the old rows at once, so they don't linger beside the rebuilt
        // ones for the rest of this frame.
        foreach (GameObject obj in this.sortOnlineItems.Values)
        {
            DestroyImmediate(obj);
        }
        this.sortOnlineItems.Clear();
        // OnlineFriend is cleared together with the dictionary, so neither one keeps references to
        // destroyed rows.
        this.OnlineFriend.Clear();
        foreach (KeyValuePair<int, NChatInfo> current in HallInfo.instance.onlineListSort)
        {
            AddOnlineItem(current.Value);
        }
        print("onlinecount:::" + count);
        if (count > 0)
        {
            GameObject gameObject = GameObject.Find("CoverFlow");
            if (gameObject != null && newcoverflow.currentIndex > -1
                && gameObject.GetComponent<newcoverflow>().desks != null
                && gameObject.GetComponent<newcoverflow>().desks.Length > 0)
            {
                gameObject.GetComponent<newcoverflow>().desks[newcoverflow.currentIndex].GetComponent<TableShowController>().isCenter = true;
            }
        }
    }

    /**
     * 将在线玩家列表初始化成好友列表的情况 
     */
    public void OnLineFriendInit()
    {
        // Does nothing if the friends view is already showing.
        if (!Befirend)
        {
            this.gameObject.GetComponentInChildren<UISlicedSprite>().spriteName = "hallScene_onlineListNonActivity";
            OnLineFriendsScript.friendsObject.GetComponentInChildren<UISlicedSprite>().spriteName = "hallScene_onlineListActivity";
            foreach (GameObject gameobject in this.sortOnlineItems.Values)
            {
                gameobject.SetActive(false);
            }
            for (int i = 0; i < this.OnlineFriend.Count; i++)
            {
                GameObject frdobj = this.OnlineFriend[i];
                frdobj.SetActive(true);
                // Friend rows are restacked from the top in OnlineFriend order, which closes the
                // gaps left by hidden non-friends.
                frdobj.transform.localPosition = new Vector3(0, i * FPOnLinePlayer.itemHeight, 0);
            }
           
            Befirend = true;
        }
    }

    //* 增加在线玩家列表项目
    public void AddOnlineItem(NChatInfo tmp)
    {
        // Duplicate uids are ignored, so each player has at most one row.
        if (sortOnlineItems.ContainsKey(tmp.uid))
        {
            return;
        }
        GameObject t = Instantiate(tmpObject, this.transform.position, this.transform.rotation) as GameObject;
        Destroy(t.GetComponent<UIPanel>());
        t.GetComponent<FriendInfoitem>().setfriendInfo(tmp);
        t.transform.parent = grid.gameObject.transform;
        t.transform.localScale = new Vector3(1, 1, 1);
        bool isMyFriend = FPanelData.isMyFriend(tmp.uid);
        // In the friends view a new row goes to the next friend slot and is hidden if the player
        // is not a friend; in the full view it goes after all rows. Either position is computed
        // before the row joins a list; for example, with 2 friends listed the next row lands at y
        // -56.
        if (Befirend)
        {
            t.transform.localPosition = new Vector3(0, OnlineFriend.Count * itemHeight, 0);
            if (!isMyFriend)
            {
                t.SetActive(false);
            }
        }
        else
        {
            t.transform.localPosition = new Vector3(0, sortOnlineItems.Count * itemHeight, 0);
        }
        sortOnlineItems.Add(tmp.uid, t);
        if (isMyFriend)
        {
            OnlineFriend.Add(t);
        }
    }

    public void deleteOnlineItem(int id)
    {
        if (this.sortOnlineItems.ContainsKey(id))
        {
            GameObject gameObject = this.sortOnlineItems[id];
            // The row is dropped from OnlineFriend even if friendship changed since it was added;
            // Remove does nothing for a row that isn't listed.
            this.OnlineFriend.Remove(gameObject);
            DestroyImmediate(gameObject);
            this.sortOnlineItems.Remove(id);
        }
    }
    void OnClick()
    {
        // Only switches back when the friends view is showing; otherwise the click does nothing.
        if (Befirend)
        {
            //将所有的列表项目设置为活跃的,好友列表项目设置为不活跃
            this.gameObject.GetComponentInChildren<UISlicedSprite>().spriteName = "hallScene_onlineListActivity";
            OnLineFriendsScript.friendsObject.GetComponentInChildren<UISlicedSprite>().spriteName = "hallScene_onlineListNonActivity";
            for (int i = 0; i < this.OnlineFriend.Count; i++)
            {
                GameObject gameObject = this.OnlineFriend[i];
                gameObject.SetActive(false);
            }

            int j = 0;
            // Rows are restacked in the order the dictionary enumerates them, which .NET does not
            // promise to match insertion order.
            foreach (GameObject gameObjecj in this.sortOnlineItems.Values)
            {
                gameObjecj.SetActive(true);
                gameObjecj.transform.localPosition = new Vector3(0, j * FPOnLinePlayer.itemHeight, 0);
                j++;
            }
            Befirend = false;
        }
    }

}
