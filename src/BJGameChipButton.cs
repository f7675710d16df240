/*
 * A chip button in the betting row: initShow stores its index and shows its value, a click passes
 * the index on, and active or inactive switch both the tint and whether clicks get through.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the chip's value; a click lays that chip (BJGameSelfManager.chipButtonClicked).
/// </summary>
public class BJGameChipButton : MonoBehaviour
{
    public Text coinLabel;
    private int index;

    void Start()
    {
        FPanelHelper.ButtEnlargeAnim(gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.07f);
        UUIEventListener.Get(gameObject).onClick += (GameObject go) =>
        {
            BJGameSelfManager.instance.chipButtonClicked(index);
        };
    }

    public void initShow(int inIndex, long coin)
    {
        // The click sends this index; until initShow it is 0.
        index = inIndex;
        coinLabel.text = NumberUtil.formatLongNumber(coin.ToString(), 0);
    }

    //可以下注
    public void active()
    {
        GetComponent<Image>().color = new Color(1, 1, 1);
        UUIEventListener.Get(gameObject).enabled = true;
    }

    //金额不够，变灰
    public void inactive()
    {
        GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
        // Turning the listener off is what blocks the click; the grey tint alone does not.
        UUIEventListener.Get(gameObject).enabled = false;
    }
}
