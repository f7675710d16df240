/*
 * Displays a hand's point total and animates the label's position and scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class BJGamePokerPoint : MonoBehaviour
{
    public Text pointLabel;
    // Use this for initialization
    void Start()
    {

    }
    
    //设置显示点数
    public void showNumber(string number) {
        pointLabel.text = number;
    }

    public void showPokerPoint(PokerPoint pokerPoint) {

        //如果最大点数>=22(尾牌结算) 或者 最小点数==最大点数
        if (pokerPoint.btype >= 22 || (pokerPoint.btype == pokerPoint.atype))
        {
            pointLabel.text = "" + pokerPoint.atype;
        }
        else
        {
            // Otherwise both show, e.g. atype 7, btype 17 gives "7/17"; a btype of 0 is dropped.
            pointLabel.text = "" + pokerPoint.atype + (pokerPoint.btype != 0 ? ("/" + pokerPoint.btype) : "");
        }
    }
    public void move(Vector3 toPos) {
        // Each call adds a new TweenPosition component that eases from the current position to
        // toPos over 0.3s.
        TweenPosition move = gameObject.AddComponent<TweenPosition>();
        move.duration = 0.3f;
        move.method = UITweener.Method.EaseOut;
        move.from = gameObject.transform.localPosition;
        move.to = toPos;
        move.callWhenFinished = "";
        move.eventReceiver = null;
        move.enabled = true;
    }

    public void smallCard() {
        Vector3 scale = transform.localScale;
        TweenFunc.Begin(gameObject, 0.3f, delegate (float factor, bool isFinished)
        {
            // Interpolates from the scale captured at the call toward 0.5: starting at 1, factor
            // 0.5 gives 0.75; z is always set to 1.
            float x = (0.5f - scale.x) * factor + scale.x;
            float y = (0.5f - scale.y) * factor + scale.y;
            transform.localScale = new Vector3(x,y,1.0f);
        });
    }

    public void bigCard() {
        Vector3 scale = transform.localScale;
        TweenFunc.Begin(gameObject, 0.3f, delegate (float factor, bool isFinished)
        {
            // Same interpolation toward full size, e.g. from 0.5 at factor 0.5 gives 0.75.
            float x = (1 - scale.x) * factor + scale.x;
            float y = (1 - scale.y) * factor + scale.y;
            transform.localScale = new Vector3(x, y, 1.0f);
        });
    }
}
