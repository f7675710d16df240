/*
 * A click closes the game menu panel and opens a localized quit prompt, using the quickBastGame
 * text when is_EnterBastRoom is set. The dialog's callback, ballBack, then asks the scene manager
 * to quit.
 */
using Cyrador;
using UnityEngine;

public class BJReturnButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        UUIEventListener.Get(gameObject).onClick += (GameObject go) =>
        {
            OnClick();
        };
        FPanelHelper.ButtEnlargeAnim(this.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.07f);
    }

    private void OnClick()
    {
        BJGameMenuContral.intance.MovePanel(null);
        string content = LangPack.getLang("quickgame", string.Empty);

        if (BJGameSceneManager.intance.is_EnterBastRoom)
        {
            content = LangPack.getLang("quickBastGame", string.Empty);
        }

        FPAlertDialog.showDialog(this.gameObject, ballBack, FPAlertDialog.AlertStyle.Message, content, false);
    }

    private void ballBack(GameObject obj)
    {
        // Unity's bool check is false for a missing or destroyed manager, so the quit is skipped
        // then.
        if (BJGameSceneManager.intance)
        {
            BJGameSceneManager.intance.QuitGame();
        }
    }
}
