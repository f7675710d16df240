/*
 * Shows the quick bet button in its enabled or disabled look for the current language. Clicks go
 * to BJGameBetController.intance.clickedBetButton only while isActived is true. Setting isActived
 * runs enablePress, which toggles the click listener and tints the language image, so the property
 * and not the field must be assigned.
 */
using UnityEngine;
using Cyrador.Game;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BJGameBetButton : MonoBehaviour {
    private bool IsActived;

    public bool isActived {
        get { return IsActived; }
        set {
            IsActived = value;
            enablePress(IsActived);
        }
    }
    public Image ok_betbutt;
    public Image zh_betbutt;
    public Image en_betbutt;
    public UUIEventListener butt;
    void enablePress(bool isEnable)
    {
        // Enabled uses a white tint, while disabled tints the image (0,1,1) and turns the listener
        // off. Under en_US the en image is recolored and the zh one hidden; otherwise the zh image
        // is shown.
        if (isEnable)
        {

            if (Localization.instance.currentLanguage == "en_US")
            {
                en_betbutt.color = new Color(1, 1, 1);
                butt.enabled = true;
                ok_betbutt.enabled = false;
                zh_betbutt.enabled = false;
            }
            else
            {
                zh_betbutt.enabled = true;
                zh_betbutt.color = new Color(1, 1, 1);
                butt.enabled = true;
                ok_betbutt.enabled = false;
            }
           
        }
        else
        {
            if (Localization.instance.currentLanguage == "en_US")
            {
                en_betbutt.color = new Color(0, 1, 1);
                butt.enabled = false;
                ok_betbutt.enabled = false;
                zh_betbutt.enabled = false;
            }
            else
            {
                zh_betbutt.enabled = true;
                zh_betbutt.color = new Color(0, 1, 1);
                butt.enabled = false;
                ok_betbutt.enabled = false;
            }
           
        }
    }

    void Start()
    {
        if (Localization.instance.currentLanguage == "en_US")
        {
            ok_betbutt.enabled = false;
            zh_betbutt.enabled = false;
        }
        else
        {
            zh_betbutt.enabled = true;
            ok_betbutt.enabled = false;
        }

        this.isActived = false;

        // The isActived check still blocks any click that reaches this handler while the button is
        // inactive.
        butt.onClick += delegate (GameObject go) {
            if (this.isActived)
            {
                BJGameBetController.intance.clickedBetButton();
            }
        };
    }
}
