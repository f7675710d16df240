/*
 * Shows the player's card friends as a selectable list for writing an email, and sends it through
 * FPEmailManager. Start disables the send button, wires the buttons and, after a short delay,
 * builds the list. Building keeps a loading dialog up until FPanelData.MyCardFriends is available,
 * then clones one item per friend and selects the first. Selecting an item highlights it and
 * enables the send button, and sending uses the selected item's email data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HallWriteEmailToFriend : MonoBehaviour
{
    public static HallWriteEmailToFriend intance = null;
    public Text tip;
    public UUIEventListener addFriendButt;
    public Transform grid;
    public EventTriggerListener sendButt;
    /// <summary>
    /// Uid to preselect: its item is moved to the top of the grid, and the first row is selected
    /// after building.
    /// </summary>
    public string selectFriUid = string.Empty;
    private HallEmailFriendItem selectfriendItem;
    private GameObject load;
    private int handlerid = 0;
    List<GameObject> friObjlist = new List<GameObject>();
    void Awake()
    {
        intance = this;
    }
	void Start () 
    {
        FPEmailManager.intance.changeButtState(sendButt.transform, false);
        sendButt.onClick += sendEmailClick;
        addFriendButt.onClick += addFriendClick;
        FrameDelayCall.Add(delegate
        {
            CloneEmailFriendObj();
        }, 10);
	}

    private void CloneEmailFriendObj()
    {
        deletLoading();
        string tip = Localization.instance.Get("NetworkAnomaly1");
        load = FPAlertDialog.showloading(transform.parent, new Vector2(370, 450), null, tip, true, handlerid, true);
        // Friends not loaded yet: the loading dialog stays up and the build retries with 200; the
        // deletLoading call at the top keeps it to one dialog.
        if (FPanelData.MyCardFriends == null)
        {
            FrameDelayCall.Add(delegate
            {
                CloneEmailFriendObj();
            }, 200);
            return;
        }
        addFriendButt.gameObject.SetActive(false);
        deletLoading();
        int friendCount = FPanelData.MyCardFriends.Count;
        if (friendCount > 0)
        {
            this.tip.text = Localization.instance.Get("write_tip");
        }
        else
        {
            this.tip.text = Localization.instance.Get("noFriendTip");
        }
        friObjlist.Clear();
        for (int i = 0; i < friendCount; i++)
        {
            FPCardFrInfo friend = (FPCardFrInfo)FPanelData.MyCardFriends[i];
            GameObject go = FPanelHelper.CloneObj(grid, "emailFriendItem");
            if (!string.IsNullOrEmpty(selectFriUid))
            {
                if (friend.uid == selectFriUid)
                {
                    go.transform.SetSiblingIndex(0);
                }
            }
            go.GetComponent<HallEmailFriendItem>().cardFriends = friend;
            // go is declared inside the loop, so each listener selects its own item.
            go.GetComponent<HallEmailFriendItem>().buttClick.onClick.AddListener(() =>
            {
                SelectFritendButt(go);
            });
            friObjlist.Add(go);
        }
        grid.GetComponent<UpdateGrid_WidthOrHight>().refashGrid(0);
        
        // With no friends nothing is selected, and the send button stays disabled from Start.
        if (grid.childCount > 0)
        {
            SelectFritendButt(grid.GetChild(0).gameObject);
        }
    }
    void addFriendClick(GameObject obj)
    {
        SoundsManager.Tap();
    }
    void sendEmailClick(GameObject obj)
    {
        SoundsManager.Tap();
        if (FPEmailManager.intance.emailType == FPEmailManager.EmailType.WriteEmailType)
        {
            // Unity's bool conversion of a component is false when it is null or destroyed.
            if (selectfriendItem)
            {
                FPEmailManager.intance.sendEmailUrl(selectfriendItem._fPEmail);
            }
            else
            {
                string tip = Localization.instance.Get("write_tip");
                FPAlertDialog.showDialog(gameObject, null, FPAlertDialog.AlertStyle.Warnning, tip, true);
            }
        }
    }


    void SelectFritendButt(GameObject obj)
    {
        SoundsManager.Tap();
        // Clears the previous highlight so only one item is marked.
        if (selectfriendItem != null)
        {
            selectfriendItem.selectItem.SetActive(false);
        }
        FPEmailManager.intance.changeButtState(sendButt.transform, true);
        selectfriendItem = obj.GetComponent<HallEmailFriendItem>();
        selectfriendItem.selectItem.SetActive(true);
    }


    public void deletLoading()
    {
        if (load != null)
        {
            DestroyImmediate(load);
            load = null;
        }
        // A positive handlerid marks a request that is cancelled along with the dialog.
        if (handlerid > 0)
        {
            BGHttpRequest.cancelRequest(handlerid);
            handlerid = 0;
        }

    }
}
