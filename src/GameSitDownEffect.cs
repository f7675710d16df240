/*
 * Pulses a UISprite by scaling a 121 by 125 base size between about scaleMin and 1, then hides the
 * sprite and destroys the object after MAX_FRAME frames. showEffect starts the pulse shrinking
 * from full size; Update advances it each frame while isShowEffect is set.
 */
using UnityEngine;

public class GameSitDownEffect : MonoBehaviour
{

    /// <summary>
    /// Counts frames, not time: at 60 fps, 100 frames last about 1.7 s, and showEffect does not
    /// reset the count.
    /// </summary>
    public const int MAX_FRAME = 100;

    //缩放
    public float scaleMin = 0.7f;
    /// <summary>
    /// Scale units per second; going from 1 down past 0.7 takes about 0.2 s.
    /// </summary>
    public float scaleStep = 1.5f;
    public float currentScale = 1f;
    public int currentFrameIndex = 0;

    public bool isShowEffect = false;

    public enum Status {
        MAX_TO_MIN,
        MIN_TO_MAX,
    }

    private Status status;

    // Use this for initialization
    void Start()
    {
    }

    public void showEffect(bool tp)
    {
        if (tp)
        {
            showEffect();
        }
        else
        {
            hideEffect();
        }
    }

    public void showEffect()
    {
        gameObject.GetComponent<UISprite>().enabled = true;
        isShowEffect = true;
        status = Status.MAX_TO_MIN;
        currentScale = 1f;
    }

    public void hideEffect()
    {
        isShowEffect = false;
        gameObject.GetComponent<UISprite>().enabled = false;
        // The sprite is hidden at once and the object is destroyed one second later.
        Destroy(gameObject, 1);
    }




    // Update is called once per frame
    void Update()
    {
        if (isShowEffect)
        {
            //从大到小的动画
            switch (status)
            {
                case Status.MAX_TO_MIN:
                    {
                        currentScale -= (scaleStep * Time.deltaTime);
                        // It turns only after dropping below scaleMin, so the scale can dip under
                        // 0.7 by up to one frame's step.
                        if (currentScale < scaleMin)
                        {
                            status = Status.MIN_TO_MAX;
                        }
                        break;
                    }
                case Status.MIN_TO_MAX:
                    {
                        currentScale += scaleStep * Time.deltaTime;
                        if (currentScale > 1f)
                        {
                            status = Status.MAX_TO_MIN;
                        }
                        break;
                    }
                default:
                    break;

            }
            //放大动画           
            transform.localScale = new Vector3(121 * currentScale,125  * currentScale,0);

            //增加帧数
            currentFrameIndex++;


            //动画超过指定帧数后隐藏动画
            if (currentFrameIndex > MAX_FRAME)
            {
                // Runs on frame 101 of the effect; isShowEffect is then false, so it runs once.
                hideEffect();
            }

        }
    }
}
