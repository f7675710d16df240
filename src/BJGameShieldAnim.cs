/*
 * Pops a shield image in and then removes the whole object. The image scales from zero to 1.2 over
 * 0.2 seconds, settles back to 1 after a FrameDelayCall delay, and the host GameObject is
 * destroyed after a second delay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BJGameShieldAnim : MonoBehaviour
{
    public Image shieldImage;
    private GameObject target;

    private void Awake()
    {
        // Cached so the delayed callbacks can test it. Unity's overloaded null check turns true
        // once the object is destroyed, so each later callback bails out instead of touching a
        // dead object.
        target = gameObject;
    }

    private void Start()
    {
        Anim();
    }

    private void Anim()
    {
        shieldImage.transform.localScale = Vector3.zero;
        shieldImage.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f).OnComplete(() =>
        {
            if (target == null)
            {
                return;
            }

            FrameDelayCall.Add(new FrameDelayCall.DelayCall(() =>
            {
                if (target == null)
                {
                    return;
                }

                shieldImage.transform.DOScale(Vector3.one, 0.02f).OnComplete(() =>
                {
                    FrameDelayCall.AddTime(new FrameDelayCall.DelayCall(() =>
                    {
                        if (target == null)
                        {
                            return;
                        }

                        Destroy(target);
                    }), 2);
                });
            }), 5);
        });
    }
}
