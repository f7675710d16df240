/*
 * A lobby room entry shows one room's record and forwards clicks. Start subscribes the click
 * handler, takes its record from the shared room list using the 1-based index, and binds record
 * fields one way to the setter properties that fill the labels.
 */
using obtarix.framework.data.binding;
using Cyrador.Game;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HallRoomItem : MonoBehaviour
{
    private RoomInfo _info;

    public int index = -1;
    public Text bankerLimit;
    public Text enterCondition;
    public Text name;
    public EventTriggerListener buttEvent;

    public int minBringChip
    {
        set
        {
            // Builds the range from _info's LessBet and MaxBet, not from the assigned value, so
            // _info must be set first.
            enterCondition.text = NumberUtil.formatLongNumber(_info.LessBet.ToString(), 4) + "~" + NumberUtil.formatLongNumber(_info.MaxBet.ToString(), 4);
        }
    }

    public int setName
    {
        set
        {
            switch (value)
            {
                case 1:
                    name.text = Localization.instance.Get("beginner");
                    break;
                case 2:
                    name.text = Localization.instance.Get("primary");
                    break;
                case 3:
                    name.text = Localization.instance.Get("advanced");
                    break;
                case 4:
                    name.text = Localization.instance.Get("professional");
                    break;
            }
        }
    }

    public int setminbosscoin
    {
        set
        {
            bankerLimit.text = NumberUtil.formatLongNumber(value.ToString(), 4);
        }
    }

    void Start()
    {
        buttEvent.onClick += listener;
        // With an empty list the labels stay unbound, but the click handler is still subscribed.
        if (HallInfo.instance.roomlist.Count == 0)
        {
            return;   
        }
        // For example, index 3 reads roomlist[2], and a click then reports 2.
        _info = HallInfo.instance.roomlist[index - 1];
        setRoomInfo();
    }

    void OnDestroy()
    {
        // Unsubscribing keeps the trigger from calling into a destroyed item.
        buttEvent.onClick -= listener;
    }

    void listener(GameObject obj)
    {
        if (HallRoomManger.intance != null)
        {
            HallRoomManger.intance.OnRoomClick(index - 1);
        }
    }

    public void setRoomInfo()
    {
        // The values in the table must match this class's property names, which receive the
        // record's fields.
        Binding.bind(_info, this, new Hashtable
        {
            {"roomtype","setName"},
            {"minbosscoin", "setminbosscoin"},
            {"minBringChip","minBringChip"}
        }, BindingMode.ONE_WAY);
    }

    public enum Roomtype
    {
        Beginner = 0,
        Primary = 1,
        Advanced = 2,
        Profession = 3
    }
}
