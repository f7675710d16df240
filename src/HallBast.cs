/*
 * Shows a countdown to the bast room opening or closing, comparing HallBastRoom.open_time and
 * close_time with HallInfo.instance.systime. Its buttons open help or top panels from Resources or
 * tween the panel back. HallBastHelp closes its help popup on an outside click and raises its
 * label's depth a few frames after creation.
 */
using UnityEngine;
using Cyrador.Game;

public class HallBastButtFuction : MonoBehaviour {
	
	public ButttonEventListener helpButt;
	public ButttonEventListener topButt;
	public ButttonEventListener closeButt;
	
	public UILabel tip1;
	public UISprite Bastlogo;
	
	public UILabel timeLabel;
	private int totaltime;
    private int lasttime;
    private GameObject UIRoot_3D;
    private float lastime;
	
	/// <summary>
	/// _state starts as open. Update calls startValue the first time either time becomes positive,
	/// then switches to close so that check never fires again. Separately, startValue re-runs every
	/// steptime (3 s).
	/// </summary>
	public enum StartState{
		open = 0x00,
		close = 0x01,
	}
	private StartState _state = StartState.open;
	
	public GameObject roomButt;
	private int Min_time = 10 ;
	private float steptime = 3f;

	void OnEnable()
	{
		helpButt.click += handleMessage;
		topButt.click += handleMessage;
		closeButt.click += handleMessage;
	}
	
	void OnDisable()
	{
		helpButt.click -= handleMessage;
		topButt.click -= handleMessage;
		closeButt.click -= handleMessage;
	}
	
	void Start ()
	{
		tip1.transform.gameObject.SetActive(false);
		timeLabel.transform.gameObject.SetActive(false);
        UIRoot_3D = GameObject.Find("UI Root (3D)").gameObject;
		if (LangPack.defaultLang == "en_US") {
			Bastlogo.spriteName = "bast_en";
		} else {
			Bastlogo.spriteName = "bast_ch";
		}
		Bastlogo.MakePixelPerfect();
	    lastime = Time.time;

    }
	
	void Update () 
	{
		if( Time.time >= lastime + steptime)
		{
			lastime = Time.time;
			startValue();
		}
		if(_state == StartState.open) 
		{
			if(HallBastRoom.open_time > 0 || HallBastRoom.close_time > 0)
			{
				startValue();
				_state = StartState.close;
			}
			
		}
	}
	
	void handleMessage(GameObject obj)
	{
		// New panels are parented under "Camera/Panel" of the 3D UI root found in Start, placed at
		// z -20 with unit scale.
		Transform root = UIRoot_3D .transform.FindChild("Camera/Panel").transform;
		if(obj == helpButt.gameObject)
		{
			GameObject go =  GameObject.Instantiate(Resources.Load("bast_info")) as GameObject;
			go.transform.parent = root;
			go.transform.localPosition = new Vector3(0f,0f,-20f);
			go.transform.localScale = new Vector3(1f,1f,1f);
		}
		else if(obj == topButt.gameObject)
		{
			GameObject go =  GameObject.Instantiate(Resources.Load("topPanel")) as GameObject;
			go.transform.parent = root;
			go.transform.localPosition = new Vector3(0f,0f,-20f);
			go.transform.localScale = new Vector3(1f,1f,1f);
		}
		else if(obj == closeButt.gameObject)
		{
			if(roomButt != null)
			{
				GetComponent<PositionTween>().ReturnPosition();
				roomButt.GetComponent<PositionTween>().ReturnPosition();
			}
		}
	}
	
	
	void startValue()
	{
		int currenttime = HallInfo.instance.systime;
		// Cancelling first keeps at most one countdown repeating. A future open time takes
		// priority over a future close time, and when neither is in the future the labels are
		// hidden.
		CancelInvoke();
		if(HallBastRoom.open_time > currenttime)
		{
			totaltime = HallBastRoom.open_time;
			InvokeRepeating("countdown",0.0f,1.0f);
			tip1.text = Localization.instance.Get("bastActiveStart");
		}
		else if(HallBastRoom.close_time > currenttime)
		{
			totaltime = HallBastRoom.close_time;
			InvokeRepeating("countdown",0.0f,1.0f);
			tip1.text = Localization.instance.Get("bastActiveEnd");
		}
		else
		{
			tip1.transform.gameObject.SetActive(false);
			timeLabel.transform.gameObject.SetActive(false);
		}
		
	}
	
	void countdown()
	{
		lasttime = totaltime - HallInfo.instance.systime;
		// A count at or below zero stops the repeat and leaves the labels as they are. At Min_time
		// (10 s) or less the text turns red.
		if(lasttime <= 0)
		{
			CancelInvoke();
			return;
		}
		tip1.transform.gameObject.SetActive(true);
		timeLabel.transform.gameObject.SetActive(true);
		if(lasttime <= Min_time){
			timeLabel.color = new Color(1f,48f/255,48f/255,1f);
		}else{
			timeLabel.color = new Color(239f/255f,207f/255f,67f/255f,1f);
		}
		updateTimeShow();
	}
	
	void updateTimeShow()
	{
		if(lasttime == 0)
		{
			timeLabel.text = "";
            tip1.transform.gameObject.SetActive(false);
            timeLabel.transform.gameObject.SetActive(false);
			if(HallBastRoom.close_time > HallInfo.instance.systime)
			{
				startValue();
			}
		}
		else if(lasttime > 3600)
		{
			timeLabel.text =""+ 
				(lasttime / 3600)+":"+
					((lasttime/60) % 60).ToString("00")+":"+ 
					(lasttime % 60).ToString("00");
		}
		else{
			timeLabel.text =""+ 
				(0).ToString("00") + ":" +
					(lasttime/60).ToString("00") + ":" +
					(lasttime % 60).ToString("00");
		}
	}

}


/// <summary>
/// Help popup that destroys itself when ClickOutsideEvent reports a click outside it. The handler
/// is subscribed in Awake and removed in OnDestroy.
/// </summary>
public class HallBastHelp : MonoBehaviour {

    public UILabel label;

    void Awake()
    {
        GetComponent<ClickOutsideEvent>().OnReceive += Close;
        // The depth change waits 5 frames and checks that the label still exists before raising
        // its depth by one.
        FrameDelayCall.Add(changeLabelDepth, 5);
    }

    void OnDestroy()
    {
        GetComponent<ClickOutsideEvent>().OnReceive -= Close;
    }

    void changeLabelDepth()
    {
        if (label)
        {
            label.depth++;
        }
    }

    void Close()
    {
        Destroy(gameObject);
    }
}
