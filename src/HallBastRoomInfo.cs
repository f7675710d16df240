/*
 * A component on each special-room button that holds the parsed room data and turns it into the
 * description shown on selection. Assigning roomInfo builds info from localized labels and that
 * data, and copies roomtype and roomidx onto the component's own fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class HallBastRoomInfo : MonoBehaviour
{
    /// <summary>
    /// Read by EnterRoomClick; overwritten whenever a non-null roomInfo is assigned.
    /// </summary>
    public int roomtype;
    public int roomidx;

    public class BastRoomInfo
    {
        public int roomtype;
        public int roomidx;
        public string roomidValue = string.Empty;
        public string minGoldValue = string.Empty;
        public string bossGoldValue = string.Empty;
        /// <summary>
        /// Three reward slots, one line each in the info text; slots the parse does not fill stay
        /// null.
        /// </summary>
        public string[] numValues = new string[3];
    }

    private BastRoomInfo _roomInfo;
    public string info = string.Empty;

    public BastRoomInfo roomInfo
    {
        get { return _roomInfo; }
        set
        {
            _roomInfo = value;
            // Assigning null keeps the previous info, roomtype and roomidx.
            if (_roomInfo != null)
            {
                info = Localization.instance.Get("bastEnterClaim") + " " + _roomInfo.roomidValue +
                        "\n" + Localization.instance.Get("bastEnterMinGold") + " " + NumberUtil.formatAddDou(_roomInfo.minGoldValue) +
                        "\n" + Localization.instance.Get("bastBossGold") + " " + NumberUtil.formatLongNumber(_roomInfo.bossGoldValue,9) +
                        "\n" + Localization.instance.Get("bastTip1") +
                        "\n" + Localization.instance.Get("bastNum_1") + " " + _roomInfo.numValues[0] +
                        "\n" + Localization.instance.Get("bastNum_2") + " " + _roomInfo.numValues[1] +
                        "\n" + Localization.instance.Get("bastNum_3") + " " + _roomInfo.numValues[2] +
                        "\n" + Localization.instance.Get("bastTip2");
                roomtype = _roomInfo.roomtype;
                roomidx = _roomInfo.roomidx;
            }
        }
    }
    
    // Use this for initialization
    void Start()
    {

    }
}
