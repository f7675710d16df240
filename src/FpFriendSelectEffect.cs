/*
 * Switches between two panels with a checkmark that slides between two fixed positions. firstpress
 * records which side is selected, and each select method returns early when its side is already
 * chosen. Every switch adds a 0.3-second TweenPosition, and destroyTween removes it when it
 * finishes. Start shows the first panel and shows agentLabel only when the player's show_agent is
 * 1.
 */
using UnityEngine;
using Cyrador.Game;

public class FpFriendSelectEffect : MonoBehaviour {
    public GameObject checkmark;
    public GameObject DragPanel;
    public GameObject DragPanel1;
    public UILabel Introduction;
	public UILabel Introduction1;
    public GameObject CheckboxGolds;
	public GameObject agentLabel;
	/// <summary>
	/// The checkmark sits at friendstart when the first side is selected and at topstart when the
	/// second is.
	/// </summary>
	readonly Vector3 friendstart = new Vector3(200, 192, -1);
	readonly Vector3 topstart = new Vector3(356, 192, -1);
	/// <summary>
	/// Starts true to match the first panel that Start shows.
	/// </summary>
	bool firstpress = true;
	
	
	// Use this for initialization
	void Start () {
        if(Introduction != null){
            Introduction.text = Localization.instance.Get("Blackjackquestion");
            DragPanel.SetActive(true);
            DragPanel1.SetActive(false);
        }
		if (agentLabel != null)
			agentLabel.SetActive(HallInfo.instance.player.show_agent == 1);
	}

    public void FirstSelect()
    {
        // This guard stops a repeat press from stacking a second tween on the checkmark.
        if (firstpress == true) {return;}

		TweenPosition t = checkmark.AddComponent<TweenPosition>();
		t.to = friendstart;
		t.from = topstart;
		t.duration = 0.3f;
		// Removing the finished tween means each switch runs on a fresh component.
		t.onFinished = destroyTween;
		firstpress = true;
		DragPanel.SetActive(true);
		DragPanel1.SetActive(false);
        if(Introduction!=null)
            Introduction.text = Localization.instance.Get("Blackjackquestion");
	}

    public void SecondSelect()
    {
        if (firstpress == false) { return; }

	    TweenPosition t = checkmark.AddComponent<TweenPosition>();
		t.to = topstart;
		t.from = friendstart;
		t.duration = 0.3f;
		t.onFinished = destroyTween;
		firstpress = false;
        DragPanel.SetActive(false);
        DragPanel1.SetActive(true);
        if (Introduction != null)
            Introduction1.text = Localization.instance.Get("BlackjackIntroduce");
	}
	
	void destroyTween(UITweener tween )
	{
		Destroy(tween);
	}
	
	void Update () {
	
	}
}
