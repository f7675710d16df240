/*
 * Drives one table in the hall carousel, identified by tableindex into HallInfo.instance.roomlist.
 * The carousel sets depth, alpha and isCenter. isCenter shows the enter button and seat heads for
 * the centered table and calls setDeskHead. setDeskHead fills up to five head slots with online
 * users whose id matches the room, sets the lock sprite and schedules itself to run again. Fading
 * alpha to 0.01 or below hides the whole table.
 */
using UnityEngine;
using System.Collections.Generic;
using Cyrador.Game;



public class TableShowController : MonoBehaviour
{
	
	public int tableindex;
	
	public GameObject fullTable;
	public GameObject emptyTable;
	public GameObject reflect;
	public GameObject enterButton;
	public GameObject Headers;
	
	private GameObject enterButtonBack;
	private GameObject enterLabel;
	
	private GameObject LockImage;
	
	/// <summary>
	/// Five seat slots in the order Start looks them up, from top left to the bottom seat.
	/// </summary>
	GameObject[] headImage = new GameObject[5];
	
	private List<NChatInfo> inroomUsers = new List<NChatInfo>();
	
	private RoomInfo currentroom = new RoomInfo();
	
	void Start()
	{
		enterButton.GetComponent<UIButtonHelper>().clickListener += onEnterClick;
		LockImage = BGTools.FindChild(Headers, "TableLock");
		headImage[0] = BGTools.FindChild(Headers, "TopleftSmallHead");
		headImage[1] = BGTools.FindChild(Headers, "ToprightSmallHead");
		headImage[2] = BGTools.FindChild(Headers, "LeftSmallHead");
		headImage[3] = BGTools.FindChild(Headers, "RightSmallHead");
		headImage[4] = BGTools.FindChild(Headers, "DownSmallHead");
	}
	
	public void setDeskHead(bool value)
	{
		Headers.SetActive(value);
		
		inroomUsers.Clear();
		
		if (!value)
		{
			return;
		}
		
		currentroom = HallInfo.instance.roomlist[tableindex];
		
		foreach (KeyValuePair<int, NChatInfo> kv in HallInfo.instance.onlineListSort)
		{
			// A user counts as seated when the string form of their id equals the room id.
			if (kv.Value.id.ToString().Equals(currentroom.id))
			{
				inroomUsers.Add(kv.Value);
			}
		}
		
		// With more than five users, each pass moves a random entry to the end. For example, 7
		// users get 7 moves, so the five shown vary between refreshes.
		if (inroomUsers.Count > 5)
		{
			int count = inroomUsers.Count;
			
			for (int i = 0; i < count; i++)
			{
				int date = NumberUtil.randomInt(0, count - 1);
				
				NChatInfo info = inroomUsers[date];
				
				inroomUsers.RemoveAt(date);
				
				inroomUsers.Add(info);
			}
		}
		
		// Unused slots are hidden, and any avatar texture object their BitmapUtils created is
		// destroyed.
		for (int i = 0; i < 5; i++)
		{
			if (i < inroomUsers.Count)
			{
				headImage[i].SetActive(true);
				
				replaceImage(headImage[i], inroomUsers[i].username);
			}
			else 
			{
				headImage[i].SetActive(false);
				
				if (headImage[i].GetComponent<BitmapUtils>().ut != null)
				{
					Destroy(headImage[i].GetComponent<BitmapUtils>().ut.gameObject);
				}
			}
		}
		
		
		if (TabelInfoScript.canEnter(tableindex))
		{
			LockImage.GetComponent<UISprite>().spriteName = "hallScene_tableLock_icon";
		}
		else {
			LockImage.GetComponent<UISprite>().spriteName = "hallScene_TableLock";
		}
		
		// Refresh again after 30 * 60 = 1800; delayChangeItemHead repaints only if the table is
		// still centered.
		FrameDelayCall.Add(delayChangeItemHead, 30 * 60, this);
	}
	
	private void delayChangeItemHead()
	{
		if (_iscenter)
		{
			setDeskHead(_iscenter);
		}
	}
	
	private void replaceImage(GameObject obj, string name)
	{
		BitmapUtils not = obj.GetComponent<BitmapUtils>();
		not.isReplace = true;
		// The avatar is fetched from the avatar URL plus the username and drawn at 36×36.
		not.MyScale = new Vector3(36, 36, 1);
		not.imageUrl = Configs.HttpServerAvatarUrl + name;
		
		not.username = name;
	}
	
	public GameObject[] GetMoveObjs()
	{
		GameObject[] objs = new GameObject[6];
		objs[0] = fullTable;
		objs[1] = emptyTable;
		objs[2] = reflect;
		objs[3] = enterButton;
		objs[4] = enterButtonBack;
		objs[5] = enterLabel;
		return objs;
	}
	
	public int depth
	{
		set
		{
			fullTable.GetComponent<UISprite>().depth = value;
			
			emptyTable.GetComponent<UISprite>().depth = value;
			
			reflect.GetComponent<UISprite>().depth = value;
			
			// The button background and the heads sit one layer above the table sprites so they
			// draw on top.
			enterButtonBack.GetComponent<UISprite>().depth = value + 1;
			
			UISprite[] arr = Headers.GetComponentsInChildren<UISprite>();
			
			for (int i = 0; i < arr.Length; i++)
			{
				arr[i].depth = value + 1;
			}
			
		}
	}
	
	public float alpha
	{
		get
		{
			return _alpha;
		}
		set
		{
			_alpha = value;
			fullTable.GetComponent<UISprite>().alpha = value;
			emptyTable.GetComponent<UISprite>().alpha = value;
			reflect.GetComponent<UISprite>().alpha = value;
			enterButtonBack.GetComponent<UISprite>().alpha = value;
			
			// Changes happen only when the threshold is crossed, which the code detects from
			// reflect's active state. Going back above 0.01 restores the visible parts through
			// isCenter.
			if (value <= 0.01f && reflect.active == true)
			{
				reflect.active = false;
				fullTable.active = false;
				emptyTable.active = false;
				reflect.active = false;
				enterButtonBack.active = false;
				enterButton.active = false;
				Headers.SetActive(false);
			}
			else if (value > 0.01f && reflect.active == false)
			{
				reflect.active = true;
				
				isCenter = _iscenter;
			}
		}
	}
	
	public bool isCenter
	{
		set
		{
			// Both table sprites are always turned on; value controls only the heads and the enter
			// button, and setDeskHead refills or clears the seats.
			fullTable.SetActive(true);
			
			Headers.SetActive(value);
			
			enterButton.active = value;
			enterButtonBack.active = value;
			
			emptyTable.active = true;
			
			_iscenter = value;
			
			setDeskHead(value);
		}
	}
	
	private void OnTableClick()
	{
		OnClick();
	}
	
	
	private void onEnterClick()
	{
		TableInfoItem.activeItem(tableindex);
	}
	
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	void Awake()
	{
		// Awake runs before Start, so enterButtonBack is set before the depth or alpha setters use
		// it.
		enterButtonBack = enterButton.GetComponent<UIButtonColor>().tweenTarget;
	}
	

	
	
	public void OnClick()
	{
		Debug.Log("UpClick" + tableindex);
		// The carousel is found two parents up, and it is asked to move to this table.
		transform.parent.parent.gameObject.GetComponentInChildren<newcoverflow>().moveSlider(tableindex);
	}
	
	private bool _iscenter;
	
	private float objFadeAlpha;
	private float objtime;
	private float _alpha;
	
	/// <summary>
	/// The stored target is passed to TweenAlpha. When the tween finishes, its alpha goes through
	/// the alpha setter, so the hide and show rules still apply.
	/// </summary>
	public void FadeTo(float _alpha, float time)
	{
		objFadeAlpha = _alpha;
		objtime = Time.time + time;
		alpha = Mathf.Lerp(alpha, objFadeAlpha, time);
		(TweenAlpha.Begin(gameObject, time, objFadeAlpha, alpha)).onFinished = (tween) => {
			alpha = (tween as TweenAlpha).alpha;
		};
	}
	
	
}
