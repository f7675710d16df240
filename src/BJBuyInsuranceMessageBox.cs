/*
 * Shows a single full-screen insurance prompt cloned from a prefab and tracked in the static
 * Instance. Confirming sends the insurance request through the handler on the Socket object.
 * Cancelling, tapping the backdrop image or calling hideBox destroys the prompt and clears
 * Instance, so the next create builds a fresh one.
 */
using UnityEngine;

public class BJBuyInsuranceMessageBox : MonoBehaviour
{
    public UUIEventListener cancelButtonHelper;
    public UUIEventListener okButtonHelper;
    public GameObject boxImage;

    // 静态实例
    public static GameObject Instance = null;

    

    void OnEnable()
    {
		FPanelHelper.ButtEnlargeAnim(okButtonHelper.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.07f);
		FPanelHelper.ButtEnlargeAnim(cancelButtonHelper.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.07f);
        okButtonHelper.onClick += OnOkButtonClick;
        cancelButtonHelper.onClick += OnCancelButtonClick;
		// The backdrop listener is fetched through UUIEventListener.Get, so a tap outside the
		// buttons acts as cancel.
		UUIEventListener.Get(boxImage).onClick += OnCancelButtonClick;
    }

    void OnDisable()
    {
        if (okButtonHelper != null)
        {
            okButtonHelper.onClick -= OnOkButtonClick;
        }
        if (cancelButtonHelper != null)
        {
            cancelButtonHelper.onClick -= OnCancelButtonClick;
        }
    }

    public void OnOkButtonClick(GameObject obj)
    {
        GameObject newObject = GameObject.Find("Socket");
        BlackJackSocketHandler blackJackSocketHandler = newObject.GetComponent<BlackJackSocketHandler>();
        blackJackSocketHandler.sendSafe();
        // Destroys through the static Instance rather than this component's own object, then
        // clears it so createBJBuyInsuranceMessageBox can clone again.
        Destroy(Instance.gameObject);
        Instance = null;
        
    }
    public void OnCancelButtonClick(GameObject obj)
    {
        Destroy(Instance.gameObject);
        Instance = null;
    }

    public static void newBJBuyInsuranceMessageBox()
    {
        createBJBuyInsuranceMessageBox();
    }

    public static void hideBox()
    {
        if (Instance != null)
        {
            Instance.GetComponent<BJBuyInsuranceMessageBox>().OnCancelButtonClick(null);
        }
    }

    private static GameObject createBJBuyInsuranceMessageBox()
    {
        // While a prompt exists the call returns it untouched, so the flag, sound and resize
        // happen only on first creation.
        if (Instance != null)
        {
            return Instance;
        }
        BJGameSelfManager.isSalfty = true;
        if (Instance == null)
        {
            Transform transform = GameObject.Find("Canvas").transform;
            Instance = FPanelHelper.CloneObj(transform, "GamePrefab/BJGameBuyInsurPrefab");
        }
        SoundsManager.Insurance_();
		float x = UGUI_RootHelper.intance.mRootWidth;
		float y = UGUI_RootHelper.intance.mRootHight;
		Instance.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
        return Instance;
    }
}
