using System;
using System.Collections;
using UnityEngine;
using Cyrador.Game;
using obtarix.framework.utils;

/// <summary>
/// Logs in to the game server over HTTP, as a guest (one player per device) or with the
/// account's access token; the reply fills UserData and HallInfo.instance.player, then
/// WebLoginManager fetches the server list and goes on to the hall.
/// </summary>
public class LoginSceneManager : MonoBehaviour
{
    public static LoginSceneManager onlyone;

    //聊天走任务服务器 (由服务器列表的 turnplate.task 决定)
    public static bool IsTaskSever { get; set; }

    public EventTriggerListener guestButt;

    void Awake()
    {
        onlyone = this;
    }

    void Start()
    {
        guestButt.onClick += OnGuestClick;
        FPanelHelper.ButtEnlargeAnim(guestButt.gameObject, new Vector3(0.95f, 0.95f, 0.95f), 0.07f);
    }

    void OnDestroy()
    {
        if (guestButt != null)
        {
            guestButt.onClick -= OnGuestClick;
        }
    }

    void OnGuestClick(GameObject obj)
    {
        guestHttpLogin(false);
    }

    //游戏服务器登录: isAccount 为 true 时用账号的 access token, 否则游客登录
    public void guestHttpLogin(bool isAccount)
    {
        string url = Configs.HttpServerUrl + "/main/login.php?type=";
        if (isAccount)
        {
            url += "account&token=" + CyradorRegLoginManager.cyradorAccess_token;
        }
        else
        {
            UserData.loginType = UserData.LoginType.GUEST;
            url += "guest&device=" + deviceId;
        }
        BGHttpRequest.simpleRequest(new HttpRequestCallBack(OnLoginBack), BGHttpRequest.RequestType.TEXT, url);
    }

    //本机的游客 id, 第一次游客登录时生成
    static string deviceId
    {
        get
        {
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("deviceid", string.Empty)))
            {
                PlayerPrefs.SetString("deviceid", Guid.NewGuid().ToString("N"));
            }
            return PlayerPrefs.GetString("deviceid", string.Empty);
        }
    }

    //登录返回 (这个组件可能已被 Relogin 销毁, 这里只用静态数据)
    static void OnLoginBack(object data)
    {
        Hashtable ht = data == null ? null : MiniJSON.jsonDecode(data.ToString()) as Hashtable;
        if (ht == null || Convert.ToInt32(ht["ret"]) != 0)
        {
            FPAlertDialog.showDialog(null, null, FPAlertDialog.AlertStyle.Message,
                Localization.instance.Get(ht == null ? "loginfailbyserver" : "loginfail"));
            return;
        }
        UserData.clearLoginInfo();
        UserData.analyzeLoginInfo(data.ToString());
        UserData.pkey = (string)ht["pkey"];
        UserData.shortpkey = (string)ht["shortpkey"];
        UserData.configs = ht["configs"] as Hashtable;
        HallInfo.instance.fourhour = ht["fourhour"] as Hashtable;
        Player player = new Player();
        ObjectUtils.copyValues(ht["user"], player, player.getMapList());
        HallInfo.instance.player = player;
        WebLoginManager.instance.getServerXML();
    }
}
