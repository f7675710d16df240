/*
 * Runs a stack of full-screen panels that slide in from the right on iPhone and zoom in place on
 * iPad and PC. The static currentFPanel list tracks open panels in order, and its size sets how
 * far the shared root, each panel's grandparent, is tweened left, at one screen width per level.
 * Opening a SubNew panel while another is open first sends the top one back and parks the newcomer
 * in waitForMove. tweenPosEnd then restarts the parked panel once the slide-out finishes. Static
 * helpers add screen-width math, prefab cloning and DOTween button and pop-up effects.
 */
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cyrador.Game;

/// <summary>
///  左右出面板的   商城背包
/// </summary>
public class FPanelHelper : MonoBehaviour
{
    /// <summary>
    /// 记录当前有几级点进来的窗口
    /// </summary>
    public static BetterList<GameObject> currentFPanel = new BetterList<GameObject>();
    /// <summary>
    /// 记录第等待几级点进来的窗口
    /// </summary>
    public static GameObject waitForMove = null;

    /// <summary>
    /// 是否没有左移动画
    /// </summary>
    public bool isNotMove = false;
    /// <summary>
    /// Set by MoveOut to the grandparent's GameObject. goBack tweens it, so on iPhone MoveOut must
    /// run before goBack.
    /// </summary>
    private GameObject rootObj;

    /// <summary>
    /// SubNew closes the current top panel before this one moves in; SubAdd stacks on top of it.
    /// </summary>
    public enum MoveType
    {
        SubAdd = 0,
        SubNew = 1
    }

    public MoveType currentType;


    /// <summary>
    /// 屏幕高度
    /// </summary>
    private static int _scrh = 0;
    /// <summary>
    /// 屏幕宽度
    /// </summary>
    private static float _scrw = 0;

    void Start()
    {
        Debug.Log("============Screen.width==========" + Screen.width);
        Debug.Log("============Screen.height==========" + Screen.height);
        if (Base.IOS_IPHONE)
        {
            if (!isNotMove)
            {
                if (currentFPanel.size > 0 && currentType == MoveType.SubNew)
                {
                    //如果有面板  直接关闭
                    currentFPanel[currentFPanel.size - 1].GetComponent<FPanelHelper>().goBack();
                    // Start returns here without adding itself. The closing panel's tweenPosEnd
                    // calls Start again, and by then the list is one entry shorter.
                    waitForMove = this.gameObject;
                    return;
                }
                // MoveOut runs before Add, so it reads the size without this panel. With one panel
                // open and a width of 1136, the root slides from -1136 to -2272.
                MoveOut();
                currentFPanel.Add(this.gameObject);
            }
        }
        else if (Base.IOS_IPAD || Base.PC)
        {
            // isLocal is a shared iTween default, so it is switched on only for these two calls
            // and then restored.
            iTween.Defaults.isLocal = true;
            iTween.MoveTo(this.gameObject, transform.localPosition, 0.5f);
            iTween.ScaleTo(this.gameObject, new Vector3(1, 1, 1), 0.5f);
            iTween.Defaults.isLocal = false;
        }
    }

    /// <summary>
    /// 移动展示   
    /// </summary>
    private void MoveOut()
    {
        // Clears the parked slot when this is the panel being restarted from tweenPosEnd.
        if (waitForMove == this.gameObject)
        {
            waitForMove = null;
        }
        rootObj = transform.parent.parent.gameObject;
        // Each move adds a fresh TweenPosition to the root instead of reusing one; tweenPosEnd
        // strips them once the stack is down to its last panel.
        TweenPosition tp = (TweenPosition)rootObj.AddComponent<TweenPosition>();
        if (tp != null)
        {
            tp.enabled = true;
            tp.method = UITweener.Method.EaseInOut;
            tp.style = UITweener.Style.Once;
            tp.delay = 0;
            tp.duration = 0.3f;
            tp.from = new Vector3(-scrW() * currentFPanel.size, rootObj.transform.localPosition.y, rootObj.transform.localPosition.z);
            tp.to = new Vector3(-scrW() * (currentFPanel.size + 1), rootObj.transform.localPosition.y, rootObj.transform.localPosition.z);
        }
    }

    /// <summary>
    /// 关闭当前面板
    /// </summary>
    public static void goBackCurrent()
    {
        // Needs at least one open panel; the top panel is the last entry added.
        currentFPanel[currentFPanel.size - 1].GetComponent<FPanelHelper>().goBack();
    }

    public void goBack()
    {
        if (Base.IOS_IPHONE)
        {
            TweenPosition tp = (TweenPosition)rootObj.AddComponent<TweenPosition>();
            if (tp != null)
            {
                tp.enabled = true;
                tp.method = UITweener.Method.EaseInOut;
                tp.style = UITweener.Style.Once;
                tp.delay = 0;
                tp.duration = 0.3f;
                // Mirrors MoveOut. With two panels open and a width of 1136, the root goes from
                // -2272 back to -1136. The list still counts this panel at this point.
                tp.from = new Vector3(-scrW() * currentFPanel.size, rootObj.transform.localPosition.y, rootObj.transform.localPosition.z);
                tp.to = new Vector3(-scrW() * (currentFPanel.size - 1), rootObj.transform.localPosition.y, rootObj.transform.localPosition.z);
                tp.eventReceiver = this.gameObject;
                tp.callWhenFinished = "tweenPosEnd";
            }
        }
        else if (Base.IOS_IPAD || Base.PC)
        {
            // No stack bookkeeping is needed here, because Start never adds panels to
            // currentFPanel on these platforms.
            UnityEngine.Object.DestroyImmediate(this.gameObject);
        }
    }

    private void tweenPosEnd()
    {
        if (this.gameObject != null)
        {
            if (Base.IOS_IPHONE)
            {
                // A size of 1 means the last stacked panel is leaving, so the root is back at x =
                // 0 and the accumulated TweenPosition components can go.
                if (rootObj != null && currentFPanel.size == 1)
                {
                    TweenPosition[] tps = rootObj.GetComponents<TweenPosition>();
                    for (int i = 0; tps.Length > i; i++)
                    {
                        Destroy(tps[i]);
                    }
                }

                if (waitForMove != null)
                {
                    // Removed now rather than in OnDestroy, so the parked panel's Start sees the
                    // reduced size and slides to the right offset.
                    currentFPanel.Remove(this.gameObject);
                    waitForMove.GetComponent<FPanelHelper>().Start();
                }
            }
            Destroy(this.gameObject, 0.1f);
        }
    }

    void OnDestroy()
    {
        // Panels with isNotMove were never added to the list, so there is nothing to remove for
        // them.
        if (Base.IOS_IPHONE && !isNotMove)
        {
            currentFPanel.Remove(this.gameObject);
        }
    }

    private static UIRoot _mroot;
    public static UIRoot mRoot
    {
        get
        {
            // Cached after the first lookup. The first UIRoot.list entry is preferred, and the
            // scene search is the fallback.
            if (_mroot == null)
            {
                if (UIRoot.list.Count > 0)
                {
                    _mroot = UIRoot.list[0];
                }
                else
                {
                    _mroot = (UIRoot)FindObjectOfType(typeof(UIRoot));
                }
            }
            return _mroot;
        }
        set
        {
            _mroot = value;
        }
    }


    private static Transform _anchor;
    public static Transform mAnchor
    {
        get
        {
            if (_anchor == null)
            {
                // If Find fails, the cache stays null and the search repeats on the next access.
                GameObject go = GameObject.Find("Anchor");

                if (go != null)
                {
                    _anchor = go.transform;
                }
            }
            return _anchor;
        }
        set
        {
            _anchor = value;
        }
    }
    /// <summary>获取屏幕的宽度</summary>
    public static float scrW()
    {
        // Width comes from the design height and the screen's aspect. With a root height of 640 on
        // a 1920 x 1080 screen, the result is 640 / 1080 * 1920 ≈ 1137.8. Zero means not yet
        // computed, so while scrH is 0 this returns 0 and retries on the next call.
        if (_scrw == 0)
        {
            float devH = scrH();
            float devW = devH / Screen.height * Screen.width;
            _scrw = devW;
        }
        return _scrw;
    }
    /// <summary>获取屏幕的高度</summary>
    public static int scrH()
    {
        // Stays 0 until UGUI_RootHelper.intance exists; the root height is truncated to an int
        // when it is cached.
        if (_scrh == 0 && UGUI_RootHelper.intance!=null)
        {
            _scrh =(int)UGUI_RootHelper.intance.mRootHight;
        }
        return _scrh;
    }

    /// <summary>创建一个新的FPanelHelper面板</summary>
    /// <param name="resourcePath"></param>
    public static GameObject createNewPanel(string resourcePath)
    {
        GameObject panel = Instantiate(Resources.Load(resourcePath)) as GameObject;
        panel.transform.parent = LoginSceneManager.onlyone.transform;
        // Starts one screen to the right for each open panel plus one. This matches the offset
        // MoveOut slides the root to for the next panel.
        panel.transform.localPosition = new Vector3(scrW() * (currentFPanel.size + 1), 0, -100);
        return panel;
    }

    //按钮放大特效
    public static void ButtEnlargeAnim(GameObject obj, Vector3 endScale, float duation)
    {
        // Handlers are added, not replaced, so calling this twice on one object plays the tap and
        // the scale twice.
        UUIEventListener.Get(obj).onDown += go =>
        {
            SoundsManager.Tap();
            obj.transform.DOScale(endScale, duation);
        };

        UUIEventListener.Get(obj).onUp += go =>
        {
            obj.transform.DOScale(new Vector3(1, 1, 1), duation);
        };
    }


    //打开弹出动画
    public static void OpenPanelAnim(GameObject obj)
    {

        obj.transform.localScale = Vector3.zero;
        // Grows from zero to 1.2 in 0.2 s and then settles to 1 in 0.1 s, giving an overshoot pop.
        obj.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f).OnComplete(() =>
        {
            obj.transform.DOScale(Vector3.one, 0.1f);
        });

    }


    public static GameObject CloneObj(Transform parent, string name)
    {
        GameObject obj = Instantiate(Resources.Load(name)) as GameObject;
        obj.transform.parent = parent;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        return obj;
    }


    public static void changeButtColor(GameObject obj, bool is_click)
    {

        if (obj != null && obj.GetComponent<Image>())
        {
            if (is_click)
            {
                obj.GetComponent<Image>().color = new Color(1, 1, 1);
            }
            else
            {
                // The unclicked state drops red for a cyan tint; the clicked state restores white.
                obj.GetComponent<Image>().color = new Color(0, 1, 1);
            }
        }

    }
}
