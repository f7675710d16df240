/*
 * Drives the blackjack action buttons for double, stand, split and hit, and sends the chosen
 * action through the socket handler found at Start. Clicks use index 0 for double, 1 for stand, 2
 * for split and 3 for hit. Outside the pre-select phase a click sends its request at once and
 * deactivates every button. During the pre-select phase (isPerDone true), a click only records
 * perOptID and highlights that button. When handleOperateShow next runs with isMessageSend set, it
 * sends the recorded action through sendPerDone. The three flags are shared between these methods,
 * so the order of perDone, operateButtonClick and handleOperateShow decides what gets sent.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyrador;
using Cyrador.Game;

public class BJGameOperateButtonsManager : MonoBehaviour
{
    public bool _isMessageSend = false;

    public bool isMessageSend
    {
        get
        {
            return _isMessageSend;
        }
        set
        {
            _isMessageSend = value;
        }
    }

    public bool _isPerDone = false;
    public bool isPerDone
    {
        get
        {
            return _isPerDone;
        }
        set
        {
            _isPerDone = value;
        }
    }

    public int perOptID = -1;

    public BlackJackSocketHandler socketHandler;

    public BJGameOperateButton splitButton;
    public BJGameOperateButton doubleButton;
    public BJGameOperateButton stopButton;
    public BJGameOperateButton givePokerButton;


    // Use this for initialization
    void Start()
    {
        // Needs a scene object named "Socket" that carries a BlackJackSocketHandler; without it
        // every later send throws.
        socketHandler = GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>();
    }

    //操作按钮点击
    public void operateButtonClick(int index)
    {
        if (!isPerDone)
        {
            if (index == 0)
            {
                //请求加倍
                socketHandler.sendDouble();
                disableAll();
            }
            else if (index == 1)
            {
                //请求停牌
                socketHandler.sendStopCard();
                disableAll();
            }
            else if (index == 2)
            {
                //请求分牌
                socketHandler.sendSplitCard(BJPlayerManager.selfPlayer.pos);
                disableAll();
            }
            else if (index == 3)
            {
                //请求要牌
                socketHandler.sendGetCard(BJPlayerManager.selfPlayer.pos);
                disableAll();
            }
        }
        else
        {
            // Only the most recent choice is kept, so clicking again replaces the earlier
            // pre-selection.
            perOptID = index;
            // Clearing all highlights first keeps exactly one button marked as the pending choice.
            uncheckAllButtons();
            if (index == 0)
            {
                doubleButton.showPerDone(true);
            }
            else if (index == 1)
            {
                stopButton.showPerDone(true);
            }
            else if (index == 2)
            {
                splitButton.showPerDone(true);
            }
            else if (index == 3)
            {
                givePokerButton.showPerDone(true);
            }
        }
    }

    public void uncheckAllButtons()
    {
        doubleButton.showPerDone(false);
        stopButton.showPerDone(false);
        splitButton.showPerDone(false);
        givePokerButton.showPerDone(false);
    }

    /// <summary>
    /// Sends the action stored in perOptID and then resets the pre-select state. Double and stand
    /// hide the buttons, while split and hit only deactivate them. With perOptID at -1, no request
    /// is sent but the flags are still reset.
    /// </summary>
    public void sendPerDone()
    {
        Debug.Log("operateButtonsManager sendPerDone");

        if (perOptID == 0)
        {
            //请求加倍
            socketHandler.sendDouble();
            show(false);
        }
        else if (perOptID == 1)
        {
            //请求停牌
            socketHandler.sendStopCard();
            show(false);
        }
        else if (perOptID == 2)
        {
            //请求分牌
            socketHandler.sendSplitCard(BJPlayerManager.selfPlayer.pos);
            disableAll();
        }
        else if (perOptID == 3)
        {
            //请求要牌
            socketHandler.sendGetCard(BJPlayerManager.selfPlayer.pos);
            disableAll();
        }
        // These three assignments run for every perOptID value, so a later call finds no pending
        // choice.
        isMessageSend = true;
        isPerDone = false;
        perOptID = -1;
    }

    //全部禁用按钮
    public void disableAll()
    {
        doubleButton.isActive = false;
        stopButton.isActive = false;
        splitButton.isActive = false;
        givePokerButton.isActive = false;
    }
    public void show(bool isShow)
    {
        doubleButton.gameObject.SetActive(isShow);
        stopButton.gameObject.SetActive(isShow);
        splitButton.gameObject.SetActive(isShow);
        givePokerButton.gameObject.SetActive(isShow);
    }

    //操作压牌阶段进行
    public void perDone()
    {
        isPerDone = true;
        show(true);

        splitButton.isActive = true;
        doubleButton.isActive = true;
        givePokerButton.isActive = true;
        stopButton.isActive = true;

        isMessageSend = true;
    }

    //操作显示方法
    public void handleOperateShow(bool canDouble, bool canPart)
    {
        Debug.LogWarning("operateButtonsManager handleOperateShow");
        if (!isMessageSend)
        {
            //操作压牌阶段进行

            perDone();
        }
        else
        {
            /*按钮颜色全恢复*/
            uncheckAllButtons();
            isPerDone = false;


            //上次操作没有完成
            if (perOptID != -1)
            {
                sendPerDone();
            }
            else
            {
                //发送请求并且没有什么问题,操作没有失效
                isMessageSend = true;
            }
        }

        // These run after sendPerDone, so they turn isActive back on even after disableAll. If
        // double or stand was sent, the buttons stay hidden by show(false).
        doubleButton.isActive = canDouble;
        splitButton.isActive = canPart;
        givePokerButton.isActive = true;
        stopButton.isActive = true;
    }

    private void operateButtState(Transform buttTrans, bool isShow)
    {
        if (isShow)
        {
            buttTrans.GetComponent<Image>().color = new Color(1, 1, 1);
            buttTrans.GetComponent<UUIEventListener>().enabled = true;
        }
        else
        {
            buttTrans.GetComponent<Image>().color = new Color(1, 1, 1);
            buttTrans.GetComponent<UUIEventListener>().enabled = true;
        }
    }
}
