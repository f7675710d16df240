/*
 * Sends a change-table request when clicked and resets the local player's per-table betting state.
 */
using UnityEngine;

public class BJChangeTableButton : MonoBehaviour
{
    void Start()
    {
		UUIEventListener.Get(gameObject).onClick += (go) =>{
			OnClick();
		};

        FPanelHelper.ButtEnlargeAnim(gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.07f);
    }

   

    private void OnClick()
    {
        BJGameMenuContral.intance.MovePanel(null);
        GameObject newObject = GameObject.Find("Socket");
        BlackJackSocketHandler blackJackSocketHandler = newObject.GetComponent<BlackJackSocketHandler>();
        blackJackSocketHandler.sendChangeTable();
        //换桌 初始化数据的问题
        if (BJGameSelfManager.instance != null)
        {
            // These resets run only when a BJGameSelfManager instance exists, and the playerLeave
            // reset sits inside the same guard; otherwise only the panel move and the request
            // happen.
            BJGameSelfManager.instance.record = 0;
            BJGameSelfManager.instance.selfBetTotal = 0;
            BJGameSelfManager.instance.Self_WaitBet = false;
            BJPlayerManager.instance.playerLeave = false;
            BJGameSelfManager.instance.leveling.SetActive(false);
        }
    }
}
