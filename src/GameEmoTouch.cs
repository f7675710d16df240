/*
 * Forwards a press release to the panel control button's OnClick, ignoring the press-down.
 */
using UnityEngine;

public class GameEmoTouch : MonoBehaviour {

    public GameEmoPanelControlButton button;

    void OnPress(bool pressed)
    {
        if (pressed == true)
        {
            return;
        }
        button.OnClick();
    }

}
