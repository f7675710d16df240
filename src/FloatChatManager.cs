/*
 * Draws whichever of FPanelData's two shared message lists is selected, rebuilding the whole text
 * from that list each time. Messages arrive through pushText (or TaskpushText) or when other code
 * adds them to the lists; Update notices those additions by comparing the list's last element with
 * the one last drawn. Sending goes through a handler on the "Socket" object, chosen by server mode
 * and page. The static intance is set in Awake and is cleared on destroy only by the instance it
 * points to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Cyrador.Game;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 浮动聊天面板(UGUI)：世界/私聊两页，显示 FPanelData 里的聊天记录（大厅里由 HallFloatChatMsg 收进来，
/// 游戏里由 pushText 收进来），输入框发世界或私聊消息。BJGameButtsContral.ChatClick 打开面板，
/// closeButt 滑回原处并隐藏聊天框。
/// </summary>
public class FloatChatManager : MonoBehaviour
{
    public static FloatChatManager intance = null;

    public Image boxMainImage;              //聊天框
    public Text chatText;                   //聊天记录
    public Text privateTip;                 //私聊对象
    public InputField chatInput;
    public UUIEventListener sendButt;
    public UUIEventListener closeButt;
    public UUIEventListener worldButt;
    public UUIEventListener privateButt;

    /// <summary>
    /// pushText caps each list at 50 entries by removing the oldest from the front. For example, 53
    /// entries lose the first 3.
    /// </summary>
    const int MaxLine = 50;
    bool isPrivate = false;
    int priUid = 0;
    string priUsername = string.Empty;
    string priNickname = string.Empty;
    /// <summary>
    /// hidePos is the position at Awake, which CloseClick slides back to. setPrivateChat slides the
    /// panel to local y 0.
    /// </summary>
    Vector3 hidePos;
    NChatMsg lastShown;

    void Awake()
    {
        intance = this;
        hidePos = transform.localPosition;
    }

    void OnDestroy()
    {
        // This check stops an older instance that is destroyed later from clearing a newer
        // instance's reference.
        if (intance == this)
            intance = null;
    }

    void Start()
    {
        sendButt.onClick += SendClick;
        closeButt.onClick += CloseClick;
        worldButt.onClick += ChannelClick;
        privateButt.onClick += ChannelClick;
        refresh();
    }

    void Update()
    {
        // 大厅里的消息由 HallFloatChatMsg 放进列表，列表一变就重画
        List<NChatMsg> list = isPrivate ? FPanelData.priNChatMsgList : FPanelData.pubNChatMsgList;
        // The comparison is by reference, so a new message object at the end triggers a redraw.
        // Trimming from the front alone does not.
        if ((list.Count > 0 ? list[list.Count - 1] : null) != lastShown)
            refresh();
    }

    //游戏中收到的聊天
    public void pushText(NChatMsg body)
    {
        FPanelData.pubNChatMsgList.Add(body);
        // Every message goes to the public list. Private ones are also copied to the private list
        // unless their result is 5.
        if (body.type == NChatMsg.TYPE_PRIVATE && body.result != 5)
            FPanelData.priNChatMsgList.Add(body);
        if (FPanelData.pubNChatMsgList.Count > MaxLine)
            FPanelData.pubNChatMsgList.RemoveRange(0, FPanelData.pubNChatMsgList.Count - MaxLine);
        if (FPanelData.priNChatMsgList.Count > MaxLine)
            FPanelData.priNChatMsgList.RemoveRange(0, FPanelData.priNChatMsgList.Count - MaxLine);
        refresh();
    }

    //任务服务器的聊天 {fun,msg,type}
    public void TaskpushText(string msg)
    {
        Hashtable json = MiniJSON.jsonDecode(msg) as Hashtable;
        if (json == null)
            return;
        // Only the fun and msg keys are read; type keeps whatever the constructor sets.
        NChatMsg body = new NChatMsg(null);
        body.fromname = Convert.ToString(json["fun"]);
        body.fromnick = body.fromname;
        body.msg = Convert.ToString(json["msg"]);
        pushText(body);
    }

    //和某人私聊
    public void setPrivateChat(int uid, string username, string nickname)
    {
        priUid = uid;
        priUsername = username;
        priNickname = nickname;
        setChannel(true);
        gameObject.SetActive(true);
        boxMainImage.gameObject.SetActive(true);
        transform.DOLocalMoveY(0, 0.5f);
    }

    void ChannelClick(GameObject obj)
    {
        // Both page buttons share this handler, and the clicked object decides which page is
        // shown.
        setChannel(obj == privateButt.gameObject);
    }

    void setChannel(bool toPrivate)
    {
        isPrivate = toPrivate;
        // The tip is filled only on the private page, and only once a partner uid has been set.
        privateTip.text = isPrivate && priUid != 0 ? string.Format(LangPack.getLang("chat_tosome", "你對{0}說:"), priNickname) : string.Empty;
        refresh();
    }

    void SendClick(GameObject obj)
    {
        string text = chatInput.text.Trim();
        if (text == string.Empty)
            return;
        sendText(text);
        chatInput.text = string.Empty;
    }

    public void sendText(string text)
    {
        GameObject socket = GameObject.Find("Socket");
        if (socket == null)
            return;
        // In task-server mode, text always goes out as world chat, even on the private page.
        // Private sending also needs a partner uid.
        if (LoginSceneManager.IsTaskSever)
            socket.GetComponent<BJTaskServerSocketHandler>().sendWorldChat(text);
        else if (isPrivate && priUid != 0)
            socket.GetComponent<ChatDataHandler>().PRIVATE_SEND_MESSAGE(priUid, priUsername, priNickname, text);
        else
            socket.GetComponent<ChatDataHandler>().CHAT_SEND_MESSAGE(text);
    }

    void CloseClick(GameObject obj)
    {
        // The box image is hidden only after the slide finishes, and the panel object stays
        // active.
        transform.DOLocalMoveY(hidePos.y, 0.5f).OnComplete(() => boxMainImage.gameObject.SetActive(false));
    }

    void refresh()
    {
        List<NChatMsg> list = isPrivate ? FPanelData.priNChatMsgList : FPanelData.pubNChatMsgList;
        // lastShown is recorded here so that Update does not redraw the same list on the next
        // frame.
        lastShown = list.Count > 0 ? list[list.Count - 1] : null;
        StringBuilder sb = new StringBuilder();
        foreach (NChatMsg body in list)
        {
            if (sb.Length > 0)
                sb.Append('\n');
            sb.Append(line(body));
        }
        chatText.text = sb.ToString();
    }

    //一行："名字:内容"，颜色按类型
    string line(NChatMsg body)
    {
        int uid = HallInfo.instance.player.uid;
        string name = body.fromnick + ":";
        string txt = body.msg;
        string color = "#ffffff";
        // Results 1 and 2 are checked before the type, so they replace both the name and the text
        // with a fixed notice in white.
        if (body.result == 1)
        {
            name = string.Empty;
            txt = LangPack.getLang("chatOffline", "對方当前不在線，請稍後聯繫");
        }
        else if (body.result == 2)
        {
            name = string.Empty;
            txt = LangPack.getLang("chatPunish", "您已經被禁言，請稍後再試");
        }
        else if (body.type == NChatMsg.TYPE_PRIVATE)
        {
            color = "#ff6d9c";
            // The offline mark is tested first, then a message to the player, then one from the
            // player. A private line between two other players keeps the plain "nick:" prefix.
            if (body.result == 5)
                name = LangPack.getLang("chatOfflineSign", " [離線信息] ") + name;
            else if (body.toid == uid)
                name = body.fromnick + LangPack.getLang("chat_toyou", "對你說:");
            else if (body.fromid == uid)
                name = string.Format(LangPack.getLang("chat_tosome", "你對{0}說:"), body.tonick);
        }
        else if (body.type == NChatMsg.TYPE_WORLD || body.type == NChatMsg.TYPE_ALL)
        {
            color = body.fromid == uid ? "#bfefff" : "#ffff4d";
        }
        else if (body.type == NChatMsg.TYPE_RESULT_BROADCAST || body.type == NChatMsg.TYPE_GAME_BROADCAST)
        {
            name = LangPack.getLang("chat_system", "系統:");
        }
        // Types not matched above keep the white colour and the "nick:" prefix.
        return "<color=" + color + ">" + name + txt + "</color>";
    }
}
