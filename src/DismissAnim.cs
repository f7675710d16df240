/*
 * Plays a dismiss sequence on this object. It moves to a target local position, then after a
 * FrameDelayCall delay of 0.3 scales footBg to 0.8 and shows splitBg. After a further 0.4 it runs
 * the caller's callback and destroys the object. Start hides splitBg so that it only appears
 * partway through.
 */
using System.Diagnostics;
using Cyrador;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class DismissAnim : MonoBehaviour
{
    public Image footBg;

    public Image splitBg;

    private GameObject target;

    public delegate void isFinished();

    void Awake()
    {
        target = gameObject;
    }

    void Start()
    {
        splitBg.gameObject.SetActive(false);
    }

  
    public void MoveDismissAnim(Vector3 ToPos, float duation, isFinished _isFinished)
    {
        // The try only covers setting up the first tween; the later callbacks run after this
        // method returns, so their exceptions are not caught here.
        try
        {
            Vector3 StarPos = transform.localPosition;
            
            var sequence1 = target.transform.DOLocalMove(ToPos, duation)
                .OnComplete(() =>
                {
                    FrameDelayCall.AddTime(() =>
                    {
                        // A destroyed GameObject compares equal to null in Unity, so each delayed
                        // step stops if the object was destroyed in the meantime.
                        if (target == null)
                        {
                            return;
                        }

                        footBg.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.01f)
                            .OnComplete(() =>
                            {
                                splitBg.gameObject.SetActive(true);
                                FrameDelayCall.AddTime(() =>
                                {
                                    if (target == null)
                                    {
                                        return;
                                    }
                                    
                                    if (_isFinished != null)
                                    {
                                        _isFinished();
                                    }

                                    Destroy(target);
                                }, 0.4f);
                            });
                    }, 0.3f);
                });
        }
        catch (System.Exception ex)
        {
            Debug.LogError("---------捕捉异常-------" + ex);
        }
    }
}
