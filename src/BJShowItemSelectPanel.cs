/*
 * Slides a clipped UIPanel open or closed by changing its clip height each frame. show and hide
 * only set pm. Update then grows or shrinks clipRange.w by step per frame, and once w passes MAX
 * or drops below MIN it stops and turns the item and send colliders on or off. The colliders stay
 * off for the whole opening and stay on for the whole closing.
 */
using UnityEngine;

public class BJShowItemSelectPanel : MonoBehaviour
{
    public const int MAX = 500;
    public const int MIN = 50;
    public const int step = 20;
    public enum PanelMove
    {
        PM_NONE,
        PM_SHOW,
        PM_HIDE,
    }
    public BoxCollider item1Button;
    public BoxCollider item2Button;

    public BoxCollider item3Button;
    public BoxCollider item4Button;

    public BoxCollider item5Button;
    public BoxCollider item6Button;

    public BoxCollider sendButton;

    private UIPanel panel;

    public PanelMove pm;

    // Use this for initialization
    void Start()
    {
        panel = this.gameObject.GetComponent<UIPanel>();
        // Start disables the colliders but leaves the clip range as set in the scene.
        activeSons(false);
    }

    public void show()
    {
        pm = PanelMove.PM_SHOW;
    }
    public void hide()
    {
        pm = PanelMove.PM_HIDE;
    }

    void Update()
    {
        if (pm == PanelMove.PM_HIDE)
        {
            panel.clipRange = new Vector4(panel.clipRange.x, panel.clipRange.y, panel.clipRange.z, panel.clipRange.w - step);
            if (panel.clipRange.w < MIN)
            {
                pm = PanelMove.PM_NONE;
                activeSons(false);
            }
        }
        else if (pm == PanelMove.PM_SHOW)
        {
            panel.clipRange = new Vector4(panel.clipRange.x, panel.clipRange.y, panel.clipRange.z, panel.clipRange.w + step);
            // The animation is frame based, not time based: from w = 50 it takes 23 frames to pass
            // 500, stopping at 510.
            if (panel.clipRange.w > MAX)
            {
                pm = PanelMove.PM_NONE;
                activeSons(true);
            }
        }
    }

    private void activeSons(bool value)
    {
        item1Button.enabled = value;
        item2Button.enabled = value;

        item3Button.enabled = value;
        item4Button.enabled = value;

        item5Button.enabled = value;
        item6Button.enabled = value;
        sendButton.enabled = value;
    }
}
