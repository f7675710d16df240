/*
 * Each click flips buylottoState between not bought and bought, switches the localized title to
 * match, and shows the bought marker only in the bought state. Start puts the display in the
 * not-bought look and adds the shared press-scale animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class BJLottoBtn : MonoBehaviour
{
    public enum BuyLottoState
    {
        no_buylotto,
        yes_buylotto
    }

    public BuyLottoState buylottoState;

    public static BJLottoBtn Instance;

    public Text lottoTitle;
    public Image buylotto;

    private void Awake()
    {
        // Static handle to the instance that awoke most recently.
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        buylotto.enabled = false;
        lottoTitle.text = Localization.instance.Get("lotto_non_buy");
        FPanelHelper.ButtEnlargeAnim(this.gameObject, new Vector3(0.9f, 0.9f, 0.9f),0.07f);
        UUIEventListener.Get(this.gameObject).onClick += SetLottoTitle;
    }
    
    private void SetLottoTitle(GameObject obj)
    {
        if(buylottoState==BuyLottoState.yes_buylotto)
        {
            buylotto.enabled = false;
            lottoTitle.text = Localization.instance.Get("lotto_non_buy");
            buylottoState = BuyLottoState.no_buylotto;
        }
        else if(buylottoState==BuyLottoState.no_buylotto)
        {
            buylotto.enabled = true;
            lottoTitle.text = Localization.instance.Get("lotto_bought");
            buylottoState = BuyLottoState.yes_buylotto;
        }
    }
}
