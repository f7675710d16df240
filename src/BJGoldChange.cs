/*
 * Shows a floating gold win or loss label that rises and then destroys its own GameObject.
 * showChange uses the gain text and win background for positive amounts or the loss text and lose
 * background for negative ones, starts an alpha tween on each child and drifts up 60 units from
 * the origin, while zero just destroys the object. showLottoChipsChange does the same for gains,
 * starting from a seat position. showDone waits one second and then hide fades and lifts the
 * label. Each path ends in a delayed Destroy, so an instance is used once.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BJGoldChange : MonoBehaviour
{
    public Text addGolds;
    public Text jianGolds;

    public Image losebg;
    public Image winbg;

    private void Start()
    {
    }

    public void showChange(long changeGold)
    {
        if (changeGold > 0)
        {
            addGolds.enabled = true;
            jianGolds.enabled = false;
            // Starts the gain text fully transparent, so its visibility from here rests on the
            // alpha tweens started on the children below.
            addGolds.color = new Color(1f, 1f, 1f, 0f);
            addGolds.text = "+" + NumberUtil.formatLongNumber(changeGold.ToString(), 5);
            winbg.enabled = true;
            losebg.enabled = false;
        }
        if (changeGold < 0)
        {
            addGolds.enabled = false;
            jianGolds.enabled = true;
            // No plus sign here because the string passed in already carries the minus of the
            // negative long: -2500 becomes "-2500" before formatting.
            jianGolds.text = string.Empty + NumberUtil.formatLongNumber(changeGold.ToString(), 6);
            jianGolds.color = new Color(1f, 1f, 1f, 0f);
            winbg.enabled = false;
            losebg.enabled = true;
        }

        if (changeGold == 0)
        {
            // For zero nothing is shown: the object is destroyed after 0.1 seconds and the rise
            // tween is never started.
            hideDone();
            return;
        }
        foreach (Transform child in gameObject.transform)
        {
            UGUI_TweenAlpha.Begin(child.gameObject, 0.6f, 1, 0);
        }
        
        transform.localPosition = Vector3.zero;
        transform.DOLocalMoveY(60.0f, 0.8f)
            .OnComplete(() =>
            {
                hideDone1();
            });
    }

    public void showLottoChipsChange(int pos,long changeGold)
    {
        if (changeGold>0)
        {
            addGolds.enabled = true;
            jianGolds.enabled = false;
            addGolds.color = new Color(1f, 1f, 1f, 0f);
            addGolds.text = "+" + NumberUtil.formatLongNumber(changeGold.ToString(), 5);
            winbg.enabled = true;
            losebg.enabled = false;
        }
        foreach (Transform child in gameObject.transform)
        {
            UGUI_TweenAlpha.Begin(child.gameObject, 0.6f, 1, 0);
        }
        transform.localPosition = (Vector3)BJGameConfigs.getSeatPos(pos);
        Vector3 desPos = (Vector3) BJGameConfigs.getSeatPos(pos) + new Vector3(0.0f, 90.0f, 0.0f);
        transform.DOLocalMove(desPos, 0.8f)
            .OnComplete(() =>
            {
                hideDone1();
            });
    }

    public void showDone()
    {
        // The coroutine is started by its string name, so renaming waitHide breaks this call
        // without a compile error.
        StartCoroutine("waitHide");
    }

    private IEnumerator waitHide()
    {
        yield return new WaitForSeconds(1);
        hide();
    }

    public void hide()
    {
        foreach (Transform child in gameObject.transform)
        {
            UGUI_TweenAlpha ta0 = child.gameObject.AddComponent<UGUI_TweenAlpha>();
            ta0.duration = 0.6f;
            ta0.from = 1.0f;
            ta0.to = 0.0f;
            ta0.method = UGUI_UITweener.Method.EaseIn;
        }
        transform.localPosition = Vector3.zero;
        Vector3 desPos = new Vector3(0.0f, 45.0f, 0.0f);
        transform.DOLocalMove(desPos, 0.8f)
            .OnComplete(() =>
            {
                hideDone();
            });
    }
    public void hideDone1()
    {
        Destroy(gameObject, 0.5f);
    }
    public void hideDone()
    {
        Destroy(gameObject, 0.1f);
    }
}
