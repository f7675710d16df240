/*
 * One of the table's action buttons: a click hands its index to the operate buttons manager,
 * isActive greys it and blocks its clicks, and showPerDone shows or hides its pre-selection mark.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An operate button: index is what BJGameOperateButtonsManager.operateButtonClick takes (0 double, 1 stand, 2 split, 3 hit).
/// </summary>
public class BJGameOperateButton : MonoBehaviour
{
    public int index;
    public GameObject perDoneMark; //预选标记

    /// <summary>
    /// Starts true without touching the Image or the listener, so the button looks and acts live
    /// until isActive is set.
    /// </summary>
    private bool _isActive = true;
    public bool isActive
    {
        get { return _isActive; }
        set
        {
            // 不可用时变灰并且不响应点击
            _isActive = value;
            GetComponent<Image>().color = value ? new Color(1, 1, 1) : new Color(0.5f, 0.5f, 0.5f);
            // With the listener off, the onClick added in Start never fires.
            UUIEventListener.Get(gameObject).enabled = value;
        }
    }

    void Start()
    {
        // The pre-selection mark starts hidden whatever the prefab holds.
        perDoneMark.SetActive(false);
        FPanelHelper.ButtEnlargeAnim(gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.07f);
        UUIEventListener.Get(gameObject).onClick += (GameObject go) =>
        {
            BJGameSelfManager.instance.operateButtonsManager.operateButtonClick(index);
        };
    }

    public void showPerDone(bool isShow)
    {
        perDoneMark.SetActive(isShow);
    }
}
