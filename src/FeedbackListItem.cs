/*
 * Lays out one feedback row. It fills the ask and answer labels, places the answer icon and label
 * below the question's height, and sizes the BoxCollider to the full height, which setResult also
 * returns.
 */
using UnityEngine;

public class FeedbackListItem : MonoBehaviour {

    public UILabel answer=null;
    public GameObject answerIcon = null;
    public UILabel ask=null;
    public GameObject askIcon = null;


    public float itemHeight { get; set; } 

    public float setResult(string sask,string sanswer)
    {
        if (sask != null && sask.Length > 0)
        {
            ask.Text = sask;
        }
        if (sanswer != null && sanswer.Length > 0)
        {
            answer.Text = sanswer;
        }


        int ask_height = ask.getLineHeight();

        Vector3 pos = answerIcon.transform.localPosition;
        pos.y = -ask_height-30;
        answerIcon.transform.localPosition = pos;


        pos.x = 30;
        pos.y -= 6;
        answer.transform.localPosition = pos;


        float answer_height =answer.getLineHeight();

        // pos.y is negative, so subtracting it adds its depth. An ask height of 40 gives pos.y =
        // -76, and an answer height of 50 then gives hh = 136. The collider spans from 0 down to
        // -hh.
        float hh = answer_height-pos.y +10;

        this.GetComponent<BoxCollider>().center = new Vector3(300f, -hh/2, 0f);
        this.GetComponent<BoxCollider>().size = new Vector3(600f, hh, 0f);
        return hh;
    }
}
