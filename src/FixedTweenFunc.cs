/*
 * Runs a timed callback at the physics step rate: BeginFixedAnim attaches or reuses the component
 * and stores the callback and duration, then each FixedUpdate passes elapsed/duration until it
 * reaches 1, after which the component clears itself and disables.
 */
using UnityEngine;

public class FixedTweenFunc : MonoBehaviour
{
    //如果某个动画需要按照FixUpdate的频率 而不是Update的话 就挂上此脚本
    //统一代理固定频率更新

    bool mStartFixedAnim = false;//标记正在执行某个固定时间段的动画

    private UpdateFunc onFixUpdata;

    private float mDuration;
    private float mDelta;

    private float mAnimDelata
    {
        get
        {
            return Time.fixedDeltaTime;
        }
    }

    public delegate void UpdateFunc(float factor, bool isFinished);

    void FixedUpdate()
    {
        if (mStartFixedAnim)
        {
            mDelta += mAnimDelata;
            if (onFixUpdata != null)
            {
                // The factor is not clamped: duration 0.1 with a 0.03 step gives 0.3, 0.6, 0.9,
                // then 1.2 on the finishing call, and duration 0 gives infinity on the first step.
                var factor = mDelta / mDuration;
                bool isFinished = factor >= 1;

                onFixUpdata(factor, isFinished);

                if (isFinished)
                {
                    mDelta = 0.0f;
                    onFixUpdata = null;
                    // Disabling stops FixedUpdate calls until BeginFixedAnim enables the component
                    // again.
                    enabled = false;
                    mStartFixedAnim = false;
                }
            }
        }
    }

    public static FixedTweenFunc BeginFixedAnim(GameObject gObj, float duration, UpdateFunc onFixedUpdate)
    {
        FixedTweenFunc ft = gObj.GetComponent<FixedTweenFunc>();
        if (ft == null)
            ft = gObj.AddComponent<FixedTweenFunc>();

        if (ft != null)
        {
            ft.enabled = true;
            ft.onFixUpdata = onFixedUpdate;
            ft.mDuration = duration;
            ft.mStartFixedAnim = true;
        }

        return ft;
    }
}
