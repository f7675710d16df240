/*
 * Handles room selection in the hall through a singleton set in Awake. After a deferred call,
 * Start slides the panel to local x 0 over half a second. A room click checks the player's chips,
 * selects the room, sends a key through the handler on the "Socket" object and switches to the
 * game, or shows a low-chip alert. The "bast" rooms follow the same path with their own chip and
 * VIP checks.
 */
using UnityEngine;
using Cyrador.Game;
using BestHTTP;
using System;
using DG.Tweening;

public class HallRoomManger : MonoBehaviour {
    public static HallRoomManger intance = null;

    static FrameDelayCall.DelayCall mv;

    void Awake()
    {
        intance = this;
    }

	void Start()
	{
		FrameDelayCall.Add(() => {
			intance.transform.DOLocalMoveX (0, 0.5f, false);
				}, 5);
	}


    public void OnRoomClick(int currentIndex)
    {
        // The check used here is TabelInfoScript.canEnter, not the canEnter defined below.
        if (TabelInfoScript.canEnter(currentIndex))
        {
            RoomInfo r = HallInfo.instance.roomlist[currentIndex];
            RoomData.selectRoom(currentIndex);
            GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().autoSendPkey();
            Global.goToGame();
        }
        else
        {
            FPAlertDialog.showDialog(this.gameObject, null, FPAlertDialog.AlertStyle.Message, LangPack.getLang("yourchiplow", string.Empty),true);
        }
    }


    /// <summary>
    /// A maxBringChip of 0 means there is no upper limit. Example: with min 1000 and max 0, 5000
    /// chips may enter; with max 20000, 25000 chips may not.
    /// </summary>
    public bool canEnter(int index)
    {
        if (HallInfo.instance.roomlist[index].maxBringChip == 0 && HallInfo.instance.player.chip >= HallInfo.instance.roomlist[index].minBringChip)
            return true;
        else if (HallInfo.instance.player.chip >= HallInfo.instance.roomlist[index].minBringChip && HallInfo.instance.player.chip <= HallInfo.instance.roomlist[index].maxBringChip)
            return true;
        else
            return false;
    }





    public void OnBastRoomClick(int currentIndex, int roomidx)
    {
        MonoBehaviour.print("index" + currentIndex);
        if (canBastEnter(currentIndex))
        {
            RoomData.BastChatInfo(currentIndex);
            GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().autoSendBastPkey(roomidx);
            Global.goToBastGame();

        }
        else
        {
            FPAlertDialog.showDialog(intance.gameObject, null, FPAlertDialog.AlertStyle.Message, LangPack.getLang("bastGoldlow", string.Empty),false);
        }
    }


    public bool canBastEnter(int index)
    {
        // An index past the end of Bast_RoomInfo is refused before the list is read.
        if (HallBastRoomEvent.Bast_RoomInfo.Count <= index)
            return false;

        // Chips must be strictly above minGoldValue. Rooms 0 and 1 then open, room 2 needs vip or
        // seniorVip, room 3 needs seniorVip, and any other index is refused.
        if (HallInfo.instance.player.chip > Convert.ToInt64(HallBastRoomEvent.Bast_RoomInfo[index].minGoldValue))
        {
            switch (index)
            {
                case 0:
                    return true;
                case 1:
                    return true;
                case 2:
                    if (HallInfo.instance.player.vip > 0 || HallInfo.instance.player.seniorVip > 0)
                    { return true; }
                    else { return false; }
                case 3:
                    if (HallInfo.instance.player.seniorVip > 0)
                    { return true; }
                    else { return false; }
                default:
                    return false;
            }
        }
        return false;
    }
}
