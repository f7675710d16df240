/*
 * Chooses between the iPad and the iPhone controls at Awake from Base.IOS_IPAD. On iPad this
 * button's object deactivates itself; otherwise it stays active, and clicking it opens the options
 * controller.
 */
using UnityEngine;

public class TestLight : MonoBehaviour
{
    public GameObject iPhoneOptionsController;
    public GameObject iPadTopBar;
    public GameObject iPadLeaveButton;
    public GameObject iPadChangeButton;
    public GameObject buyChip;

    static bool ass = true;
    void Awake()
    {
        if (Base.IOS_IPAD)
        {
            buyChip.SetActive(false);
            iPhoneOptionsController.SetActive(false);
            iPadTopBar.SetActive(true);
            iPadLeaveButton.SetActive(true);
            iPadChangeButton.SetActive(true);
            this.gameObject.SetActive(false);
        }
        else//iPhone版（改造支持iPad、iPhone）
        {
            buyChip.SetActive(true);
            iPhoneOptionsController.SetActive(true);
            iPadTopBar.SetActive(false);
            iPadLeaveButton.SetActive(false);
            iPadChangeButton.SetActive(false);
            this.gameObject.SetActive(true);
        }
    }
    void OnClick()
    {
        // Needs a BJGameOptionsController on iPhoneOptionsController.
        iPhoneOptionsController.GetComponent<BJGameOptionsController>().show();
    }
}
