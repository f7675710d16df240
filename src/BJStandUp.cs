/*
 * A click closes the game menu panel and tells the BlackJackSocketHandler on the object named
 * Socket to send a stand-up request.
 */
using UnityEngine;

public class BJStandUp : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        UUIEventListener.Get(gameObject).onClick += (GameObject go) =>
        {
            OnClick();
        };
        FPanelHelper.ButtEnlargeAnim(this.gameObject, new Vector3(0.9f, 0.9f, 0.9f),0.07f);
    }

    public void OnClick()
    {
        BJGameMenuContral.intance.MovePanel(null);
        GameObject.Find("Socket").GetComponent<BlackJackSocketHandler>().sendStandUp();
    }
    
}
