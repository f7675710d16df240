/*
 * 庄家申请按钮
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BJGameBeBankerButton : MonoBehaviour
{
    private int Status;

    /// <summary>
    /// Setting status stores the value and relabels the button. BS_OK shows the apply text with
    /// cancleBg hidden. BS_CANCEL shows the cancel text and BS_NOT_BANKE the stand-up text, both
    /// with cancleBg shown. Any other value changes only the stored number.
    /// </summary>
    public int status
    {
        get { return Status; }
        set
        {
            Status = value;
            if (status == (int)BANKER_STATUS.BS_OK)
            {
                title.text = LangPack.getLang("bebanker", string.Empty);
                cancleBg.enabled = false;
            }
            else if (status == (int)BANKER_STATUS.BS_CANCEL)
            {
                title.text = LangPack.getLang("cancelbanker", string.Empty);
                cancleBg.enabled = true;
            }
            else if (status == (int)BANKER_STATUS.BS_NOT_BANKE)
            {
                title.text = LangPack.getLang("standup", string.Empty);
                cancleBg.enabled = true;
            }
        }
    }

    public Image cancleBg;
    public Text title;
    /// <summary>
    /// Assigned in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static BJGameBeBankerButton intance = null;

    public enum BANKER_STATUS
    {
        BS_OK,
        BS_CANCEL,
        BS_NOT_BANKE,
    };


    void Awake()
    {
        intance = this;
    }

    void Start()
    {
        // Assigning through the property rather than the field makes the initial BS_OK label and
        // background take effect at start.
        status = (int)BANKER_STATUS.BS_OK;

        FPanelHelper.ButtEnlargeAnim(this.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.07f);
        UUIEventListener.Get(this.gameObject).onClick += go =>
        {
            OnClick();
        };
    }

    /// <summary>
    /// Sends the socket request that matches the current status, looking up the object named
    /// "Socket" on every click. Status is not changed here, so the label stays as it is until
    /// something assigns it.
    /// </summary>
    void OnClick()
    {
        if (status == (int)BANKER_STATUS.BS_OK)
        {
            title.enabled = true;
            cancleBg.enabled = false;
            GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().sendBeBanker();
        }
        else if (status == (int)BANKER_STATUS.BS_CANCEL)
        {
            GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().sendCancelBeBanker();
        }
        else if (status == (int)BANKER_STATUS.BS_NOT_BANKE)
        {
            GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().sendStandUp();
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang("standupMessage", string.Empty));
        }
    }

  

}
