/***
 * 押注控制器 slier事件；增加 修改 控制
 */
using UnityEngine;

using DG.Tweening;
using UnityEngine.UI;

public class BJGameBetController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. BJGameBetButton reaches the controller through this field, so clicks go to the
    /// last awakened instance.
    /// </summary>
    public static BJGameBetController intance = null;
    public Slider sliderObj;
    public GameObject handle;
    public GameObject quickBetButt;
    public GameObject reBetButtonObj;

    public Text betValue;
    public GameObject betValue_bg;
    //有效押注的差值
    public long changeNum;
    public Image zh_betButt;
    public Image ok_betButt;
    public Image repeatZhBetButt;
    public Image repeatEnBetButt;

    //当前本局的押注总数
    public long currentBetTotal;
    //换算过的押注值 用于显示
    public long currentConvertBetTotal;

    public GameObject Panel;
    public bool isShow;
    public long maxBetTotal;
    /// <summary>
    /// One hundredth of maxBetTotal by integer division; scrollBarFinished multiplies it back by
    /// 100 times the slider value.
    /// </summary>
    public long onep;


    public Status status;

    /// <summary>
    /// How much each plus or minus click moves the bet. It is the power of ten matching onep's
    /// digit count, and never less than 100.
    /// </summary>
    public long step;
    public UUIEventListener jiaButt;
    public UUIEventListener jianButt;


    public enum Status
    {
        BS_HIDE_BAR = 0,
        BS_SHOW_BAR,
    }

    public void ChangeValue()
    {
        scrollBarFinished();
    }

    void Awake()
    {
        intance = this;
        // Runs hide before Start, so the bar begins closed and the bet buttons begin disabled.
        hide();
    }

    void Start()
    {
        jiaButt.onClick += AddNumClick;
        jianButt.onClick += JianNumClick;

        if(repeatZhBetButt!=null && repeatEnBetButt!=null)
        {

            if (Localization.instance.currentLanguage == "en_US")
            {
                repeatZhBetButt.enabled=false;
                repeatEnBetButt.enabled=true;
            }
            else
            {
                repeatZhBetButt.enabled = true;
                repeatEnBetButt.enabled = false;
            }
        }
        
    }

    public void initGameData()
    {
        // The ceiling is the smaller of the channel's highBet and the player's golds. In the
        // is_EnterBastRoom case it is also capped at sysGolds. For example, highBet 500000 with
        // golds 120000 gives 120000.
        long maxBet = RoomData.currentChannelInfo.highBet >= BJPlayerManager.selfPlayer.golds ? BJPlayerManager.selfPlayer.golds : RoomData.currentChannelInfo.highBet;
        if (BJGameSceneManager.intance.is_EnterBastRoom)
            maxBet = maxBet >= BJGameSceneManager.intance.sysGolds ? BJGameSceneManager.intance.sysGolds : maxBet;

        initData(maxBet, RoomData.currentChannelInfo.lowBet);

        sliderObj.value = 0;
        betValue_bg.transform.localPosition = new Vector3(betValue_bg.transform.localPosition.x, handle.transform.localPosition.y);
    }

    public void initData(long inComingCoins, long maxBet)
    {
        // The first argument sets the limit and the step. For 250000, onep is 2500 and step
        // becomes 1000; for 5000, onep is 50 and step is 100. A calcStep of 10,000,000,000 or more
        // matches no branch and leaves step unchanged.
        maxBetTotal = inComingCoins;

        long calcStep = inComingCoins / 100;
        onep = calcStep;

        if (calcStep < 1000)
        {
            step = 100;
        }
        else if (calcStep >= 1000 && calcStep < 10000)
        {
            step = 1000;
        }
        else if (calcStep >= 10000 && calcStep < 100000)
        {
            step = 10000;
        }
        else if (calcStep >= 100000 && calcStep < 1000000)
        {
            step = 100000;
        }
        else if (calcStep >= 1000000 && calcStep < 10000000)
        {
            step = 1000000;
        }
        else if (calcStep >= 10000000 && calcStep < 100000000)
        {
            step = 10000000;
        }
        else if (calcStep >= 100000000 && calcStep < 1000000000)
        {
            step = 100000000;
        }
        else if (calcStep >= 1000000000 && calcStep < 10000000000)
        {
            step = 1000000000;
        }
    }

    public void scrollBarFinished()
    {
        // Moves the value label to the handle. It then sets currentBetTotal to onep times the
        // slider value times 100, truncated and rounded down to a multiple of step: with onep
        // 2500, step 1000 and value 0.37 this gives 92500, then 92000. changeNum is cleared so
        // click nudges count from this value.
        betValue_bg.transform.localPosition = new Vector3(betValue_bg.transform.localPosition.x, handle.transform.localPosition.y);
        //首次换算step单位
        currentBetTotal = (long)(onep * sliderObj.value * 100) / step * step;
        betValue.text = "" + NumberUtil.formatLongNumber("" + currentBetTotal);
        changeNum = 0;
    }

    public void hide()
    {
        show(false);
        isShow = false;
        enableBetButton(false);
    }

    private void AddNumClick(GameObject obj)
    {
        // Adds one step, clamping at maxBetTotal and taking the step back out of changeNum when
        // clamped. The slider moves by 0.01 only once the accumulated changeNum exceeds 1% of
        // maxBetTotal. With maxBetTotal 250000 and step 1000, the first two clicks change only the
        // label. The third click (3000, 1.2%) nudges the slider, as does every later click while
        // changeNum stays that large.
        currentBetTotal = currentBetTotal + step;
        changeNum = changeNum + step;

        //处理当前值得顺序
        if (currentBetTotal > maxBetTotal)
        {
            currentBetTotal = maxBetTotal;
            changeNum = changeNum - step;
        }

        float inputfloat = (float)changeNum / (float)maxBetTotal;
        if (inputfloat < -0.01)
        {
            sliderObj.value -= 0.01f;
        }
        else if (inputfloat > 0.01)
        {
            sliderObj.value += 0.01f;
        }

        betValue.text = "" + NumberUtil.formatLongNumber("" + currentBetTotal);
    }

    private void JianNumClick(GameObject obj)
    {
        currentBetTotal = currentBetTotal - step;
        changeNum = changeNum - step;

        // Clamps at zero and takes the step back, mirroring AddNumClick's ceiling.
        if (currentBetTotal < 0)
        {
            currentBetTotal = 0;
            changeNum = changeNum + step;
        }

        float inputfloat = (float)changeNum / (float)maxBetTotal;
        if (inputfloat < -0.01)
        {
            sliderObj.value -= 0.01f;
        }
        else if (inputfloat > 0.01)
        {
            sliderObj.value += 0.01f;
        }

        betValue.text = "" + NumberUtil.formatLongNumber("" + currentBetTotal);
    }

    public void clickedBetButton()
    {
        // The bet button toggles the bar. The first click opens it; the next one closes it and
        // submits currentBetTotal to BJGameSelfManager.
        show(!isShow);
        isShow = !isShow;

        if (!isShow)
        {
            BJGameSelfManager.instance.betButtonClicked(currentBetTotal);
        }
    }

    public void enableBetButton(bool isEnableButton)
    {
        quickBetButt.GetComponent<BJGameBetButton>().isActived = isEnableButton;

        reBetButtonObj.SetActive(isEnableButton);
    }

    public void show(bool isShow)
    {

        Panel.SetActive(isShow);

        if (isShow)
        {
            status = Status.BS_SHOW_BAR;
            ok_betButt.enabled = true;
        }
        else
        {
            status = Status.BS_HIDE_BAR;
            if (Localization.instance.currentLanguage == "en_US")
            {
                ok_betButt.enabled = false;
                zh_betButt.enabled = false;
            }
            else
            {
                zh_betButt.enabled = true;
                ok_betButt.enabled = false;
            }
        }
    }








}
