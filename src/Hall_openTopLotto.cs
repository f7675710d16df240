/*
 * Opens and closes the top-lotto and free-gems panels when clicked, with the action chosen by the
 * buttons value set per instance. Showing and hiding go through BJGameOptionsController show and
 * hide calls queued on FrameDelayCall. HidePrefab sets both panels active or inactive after a
 * wait.
 */
using UnityEngine;
using System.Collections;

public class Hall_openTopLotto : MonoBehaviour
{
    public ButtonController buttons = new ButtonController();
    public enum ButtonController
    {
        OpenedButton,
        retunTopLotto,
        Hall_freeGems_button,
        Hall_freeGems_Button
    }

    /// <summary>
    /// 当前面板对象
    /// </summary>
    public GameObject Hall_TopLottoPrefab;

    public GameObject Hall_FreeGemsPrefab;

    public GameObject Hall;

    public static Hall_openTopLotto intance = null;

	// Use this for initialization
	private void Start () 
    {

    }
	
	// Update is called once per frame
	private void Update () 
    { 

    }
	
    void Awake()
    {
        intance = this;
    }

    /// <summary>
    /// 打开toolLotto界面
    /// </summary>
    public void OnClick()
    {
        if (buttons == ButtonController.OpenedButton)
        {
            // The list data request is queued with delay 30, later than the show call.
            FrameDelayCall.Add(Hall_TopLottoValue.intance.getListData, 30, this);
            
            // A near-zero wait still defers the activation to a later frame.
            StartCoroutine(HidePrefab(Hall_TopLottoPrefab, Hall_FreeGemsPrefab, true, true, 0.0001f));

            FrameDelayCall.Add(Hall.GetComponent<BJGameOptionsController>().show, 6, this);

        }
        else if (buttons == ButtonController.retunTopLotto)//返回大厅界面
        {
            FrameDelayCall.Add(Hall.GetComponent<BJGameOptionsController>().hide, 6, this);

            // Both panels are deactivated 1 second later.
            StartCoroutine(HidePrefab(Hall_TopLottoPrefab,Hall_FreeGemsPrefab,false, false, 1f));

            // Hall's collider is switched off at once, before the panels are hidden.
            Hall.GetComponent<BoxCollider>().enabled = false;
        }
        else if (buttons == ButtonController.Hall_freeGems_button)
        {
            Hall_FreeGemsPrefab.SetActive(true);

            FrameDelayCall.Add(Hall_FreeGemsPrefab.GetComponent<BJGameOptionsController>().show, 6, this);
        }
        else if (buttons == ButtonController.Hall_freeGems_Button)
        {
            Hall_TopLottoPrefab.SetActive(true);

            FrameDelayCall.Add(Hall_FreeGemsPrefab.GetComponent<BJGameOptionsController>().hide, 6, this);
        }
    }


    /// <summary>
    /// Waits times seconds, then sets obj active to bol and obj1 to bol1.
    /// </summary>
    IEnumerator HidePrefab(GameObject obj, GameObject obj1, bool bol, bool bol1,float times)
    {
        yield return new WaitForSeconds(times);
        obj.SetActive(bol);
        obj1.SetActive(bol1);
    }
}
