/*
 * Shows the remaining time of a timed chip offer on a small button, and reopens the full offer
 * panel when clicked. setCountTimeInfo starts a one-second repeating tick that compares a stored
 * end time with HallInfo.instance.systime. When no time is left, the tick destroys the scene
 * manager's offer panel, clears that reference and hides this button.
 */
using Cyrador;
using Cyrador.Game;
using UnityEngine;
using UnityEngine.UI;

public class BJPreferChipInfo : MonoBehaviour
{
    public Text timeTxt;

    private int lasttime;

    private int totaltime;

    // Use this for initialization
    void Start()
    {
        UUIEventListener.Get(gameObject).onClick += listener;
    }

    private void listener(GameObject obj)
    {
        if (BJGameSceneManager.intance.PreferValuePanel != null)
        {
            BJGameSceneManager.intance.PreferValuePanel.SetActive(true);
        }
        this.gameObject.SetActive(false);

    }

    public void setCountTimeInfo(int _countTime)
    {
        // The value is an end time on the systime clock, not a duration; cancelling first keeps
        // repeated calls from stacking ticks.
        totaltime = _countTime;
        CancelInvoke();
        InvokeRepeating("countdown", 0.0f, 1.0f);
    }

    private void countdown()
    {
        lasttime = totaltime - HallInfo.instance.systime;
        if (lasttime <= 0)
        {
            CancelInvoke();
            if (BJGameSceneManager.intance.PreferValuePanel!=null)
            {
                Destroy(BJGameSceneManager.intance.PreferValuePanel);
                BJGameSceneManager.intance.PreferValuePanel = null;
            }
            lasttime = 0;
            totaltime = 0;
            this.gameObject.SetActive(false);
        }
        else
        {
            updateTimeShow();
        }
    }

    private void updateTimeShow()
    {
        if (lasttime > 0)
        {
            if (lasttime > 3600)
            {
                // Over an hour the text is h:mm:ss, so 4000 gives 1:06:40; otherwise it is mm:ss,
                // so 125 gives 02:05 and exactly 3600 gives 60:00.
                timeTxt.text = string.Empty + lasttime / 60 / 60 + ":" + (lasttime / 60 % 60).ToString("00") + ":" + (lasttime % 60).ToString("00");
            }
            else
            {
                timeTxt.text = string.Empty + (lasttime / 60).ToString("00") + ":" + (lasttime % 60).ToString("00");
            }
        }
    }
}
