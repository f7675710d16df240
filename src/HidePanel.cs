/*
 * Clicking this object closes hidePanel with the shared close animation.
 */
using UnityEngine;

public class HidePanel : MonoBehaviour
{

    public GameObject hidePanel;

    void OnClick()
    {
        
        TweenFunc.CloseDaskAnimation(hidePanel, 0.3f, 0.2f);
    }
}
