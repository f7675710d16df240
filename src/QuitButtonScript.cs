using UnityEngine;
using Cyrador.Game;

/// <summary>
/// Quit leaves the table for the hall; QuitHall tears the sockets down and goes back to
/// the login scene; OnClick is the log-out button of the hall settings.
/// </summary>
public class QuitButtonScript : MonoBehaviour
{
    //牌桌回大厅
    public static void Quit()
    {
        GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().disconnect();
        BlackJackSocketHandler.onlyone = null;
        RoomData.selectRoom(-1);
        TableInfoItem.currentIndex = -1;
        Global.goToHall();
    }

    //大厅回登录界面
    public static void QuitHall()
    {
        GameObject socket = GameObject.Find("Socket");
        if (socket != null)
        {
            socket.GetComponent<ByteSocketHanler>().disconnectServer();
            socket.GetComponent<BlackJackSocketHandler>().disconnect();
            Destroy(socket);
        }
        ByteSocketHanler.onlyone = null;
        BlackJackSocketHandler.onlyone = null;
        HallInfo.instance.onlineListSort.Clear();
        if (HallInfo.instance.roomlist != null)
            HallInfo.instance.roomlist.Clear();
        RoomData.roomServices.Clear();
        RoomData.chatServices.Clear();
        RoomData.channelsInfo.Clear();
        //聊天连接已断开, 不再通知 (登录界面还没有玩家信息)
        HallInfo.instance.currentRoomInfo = null;
        RoomData.currentChannelInfo = null;
        TableInfoItem.currentIndex = -1;
        Global.goToLogin();
    }

    //注销
    public static void OnClick()
    {
        UserData.clearLoginInfo();
        QuitHall();
    }
}
