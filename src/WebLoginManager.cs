using System.Collections;
using System.Xml;
using UnityEngine;
using Cyrador.Game;
using obtarix.framework.utils;

/// <summary>
/// The server list: getServerXML fetches the session's server list (XML; each element holds the JSON
/// that its RoomData / UserData parser takes) and refreshes the player. From the login scene it
/// then goes on to the hall; in the hall or at a table it only refreshes (Global.reloadUserInfo).
/// Kept across scenes.
/// </summary>
public class WebLoginManager : MonoBehaviour
{
    public static WebLoginManager instance;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void getServerXML()
    {
        BGHttpRequest.simpleRequest(new HttpRequestCallBack(OnServerXML), BGHttpRequest.RequestType.TEXT,
            Configs.HttpServerUrl + "/main/serverlist.php?sessionKey=" + UserData.sessionKey);
    }

    void OnServerXML(object data)
    {
        if (data == null)
        {
            FPAlertDialog.showDialog(gameObject, (go) => getServerXML(), FPAlertDialog.AlertStyle.Message,
                Localization.instance.Get("NetworkAnomaly"));
            return;
        }
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(data.ToString());
        XmlElement server = doc.DocumentElement;
        RoomData.analyzeRoomServicesInfo(server["roomservices"].InnerText);
        RoomData.analyzeChatServicesInfo(server["chatservices"].InnerText);
        RoomData.analyzeChannelInfo(server["channels"].InnerText);
        RoomData.analyzeCoinsList(server["coins"].InnerText);
        RoomData.analyzeturnPlateList(server["turnplate"].InnerText);
        RoomData.analyzeTuserData(server["tuser"].InnerText);
        UserData.analyzeUserInfo(server["user"].InnerText);
        UserData.itemsArrayList = new ArrayList();
        UserData.analyzeItems(MiniJSON.jsonDecode(server["items"].InnerText) as ArrayList);
        Player player = HallInfo.instance.player;
        ObjectUtils.copyValues(MiniJSON.jsonDecode(server["user"].InnerText), player, player.getMapList());

        //登录界面: 进大厅
        if (LoginSceneManager.onlyone != null)
        {
            Application.LoadLevel("Hall");
        }
    }
}
