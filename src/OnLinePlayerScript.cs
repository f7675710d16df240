/*
 * Builds and maintains the hall's online-player list as UI rows under a grid, one row per entry in
 * HallInfo.instance.onlineListSort, keyed by uid in sortOnlineItems. OnlineFriend holds the rows
 * whose uid FPanelData.isMyFriend accepts. Befirend switches between showing every row and showing
 * friends only: OnLineFriendInit enters friend view and a button release (OnPress) leaves it, and
 * each switch swaps the two tab sprites and restacks the visible rows. AddOnlineItem and
 * deleteOnlineItem keep both collections in step. Each change sets modify, so that LateUpdate
 * later asks the grid to reposition.
 */
using UnityEngine;
using System.Collections.Generic;
using Cyrador.Game;
public class OnLinePlayerScript : MonoBehaviour {
	private bool Befirend;
	public List<GameObject> OnlineFriend = new List<GameObject>();
	public List<GameObject> OnlinePlayer = new List<GameObject>();
	public GameObject listpanel;

	public UIGrid  grid;

	public GameObject tmpObject;
	private GameObject tmp;
	private FPCardFrInfo tmpCardFriend;
	private FPCardFrInfo tmpFriend;

	protected Dictionary<int,GameObject> sortOnlineItems = new Dictionary<int,GameObject>();

	bool isOnlineListInited = false;
	bool modify = false;
	int onLineListCount = 0;


	/// <summary>
	/// Rows stack downward, so row n sits at y = n * -28; for example, the third row (index 2) sits
	/// at -56.
	/// </summary>
	static int itemHeight = -28;

	void Start(){
		FPanelData.statsMyFriend ();
		gameObject.GetComponentInChildren<UISlicedSprite>().spriteName="hallScene_onlineListActivity";
		if (HallInfo.instance.onlineListSort.Count > 0) {
			processOnlineInit();
		}
	}
	
	void Awake(){
	}

	static void getFakeValue(){
		if (UserData.username == null) {
			for(int i=0;i<200;i++){
				NChatInfo friend = new NChatInfo();
				friend.nickname = "name"+i;
				friend.uid = i;
				friend.username = "uname"+i;
				friend.level = i;
				HallInfo.instance.onlineListSort.Add(i,friend);
			}
		}
	}


	void Update(){}




	/// <summary>
	/// Repositions are batched: modify stays set until a frame whose count is a multiple of 100, so
	/// a reposition can trail the change by up to 99 frames.
	/// </summary>
	void LateUpdate(){
		if(modify&&Time.frameCount%100==0){
			modify=false;
			listpanel.GetComponentInChildren<UIGrid>().repositionNow=true;
		}
	}
	


	/// <summary>
	/// Rebuilds from scratch by destroying the existing rows before the dictionary and the friend
	/// list are cleared, so no row from an earlier list survives.
	/// </summary>
	public void  processOnlineInit(){
		isOnlineListInited = true;
		int onlinecount = HallInfo.instance.onlineListSort.Count;
		foreach(GameObject  item in sortOnlineItems.Values){
			DestroyImmediate(item);
		}
		sortOnlineItems.Clear();
		OnlineFriend.Clear();
		int sortindex = 0;
		foreach(KeyValuePair<int,NChatInfo> sort in HallInfo.instance.onlineListSort){
			NChatInfo chatInfo = sort.Value;
			tmp =  Instantiate(tmpObject, this.transform.position, this.transform.rotation) as GameObject;
			if (chatInfo == null) {
				continue;
			}
			// Dictionary.Add throws if two entries share a uid, so each uid must appear only once
			// in onlineListSort.
			sortOnlineItems.Add(chatInfo.uid,tmp);
			tmp.GetComponent<FriendInfoitem>().setfriendInfo(chatInfo);
			tmp.transform.parent=grid.transform;
			tmp.transform.localPosition=new Vector3(0,sortindex*itemHeight,0);
			tmp.transform.localScale=new Vector3(1,1,1);
			if(FPanelData.isMyFriend(chatInfo.uid)){
				OnlineFriend.Add(tmp);
			}
			sortindex++;
			// This is re-evaluated on every iteration, so the final row count decides the state:
			// more than ten rows disables UIStopWhereOnChild, and ten or fewer enables it.
			if(sortOnlineItems.Count>10){
				GameObject.Find("FriendSelectPlane").GetComponent<UIStopWhereOnChild>().enabled=false;
			}else{
				GameObject.Find("FriendSelectPlane").GetComponent<UIStopWhereOnChild>().enabled=true;
			}
			

		}
		modify=true;

		print("onlinecount:::"+onlinecount);
		if(onlinecount>0){
			GameObject	coverflow = GameObject.Find("CoverFlow");
			if(coverflow!=null){
				// A negative currentIndex means no desk is selected, so nothing is marked;
				// otherwise the desk at that index is flagged as centered.
				if(newcoverflow.currentIndex<0){
					return;
				}
				Desk[] desks = coverflow.GetComponent<newcoverflow>().desks;
				if(desks!=null&&desks.Length>0){
					desks[newcoverflow.currentIndex].GetComponent<TableShowController>().isCenter = true;
				}
			}
		}
	}


	/// <summary>
	/// Acts only when not already in friend view. It hides every row, then packs the friend rows
	/// from the top in OnlineFriend order.
	/// </summary>
	public void OnLineFriendInit(){
		if (!Befirend) {
			gameObject.GetComponentInChildren<UISlicedSprite>().spriteName="hallScene_onlineListNonActivity";
			OnLineFriendsScript.friendsObject.GetComponentInChildren<UISlicedSprite>().spriteName="hallScene_onlineListActivity";
			foreach (GameObject  item in sortOnlineItems.Values) {
				item.SetActive (false);
			}
			
			
					
			for (int i =0; i < OnlineFriend.Count; i++) {
						
				GameObject friendItem = OnlineFriend [i];	
				friendItem.SetActive (true);
				friendItem.transform.localPosition = new Vector3 (0, i * itemHeight, 0);
			}
			modify = true;		
			Befirend = true;

		}
	}


	/// <summary>
	/// A uid that is already listed is ignored. In friend view, a non-friend row is hidden and left
	/// unpositioned. In the full view, the row goes to the index equal to the count before
	/// insertion, so with 3 rows it lands at y -84.
	/// </summary>
	public void AddOnlineItem(NChatInfo tmp){
		if(sortOnlineItems.ContainsKey(tmp.uid)){
			return;
		}
		GameObject obj = Instantiate(tmpObject, this.transform.position, this.transform.rotation) as GameObject;
		obj.GetComponent<FriendInfoitem>().setfriendInfo(tmp);
		obj.transform.parent=grid.transform;
		obj.transform.localScale=new Vector3(1,1,1);
		modify=true;
		bool em = FPanelData.isMyFriend(tmp.uid);
		if(Befirend){
			if(!em){
				obj.SetActive(false);
			}
		}else{
			obj.transform.localPosition=new Vector3(0,sortOnlineItems.Count*itemHeight,0);
		}
		sortOnlineItems.Add(tmp.uid,obj);
		if(em){
			OnlineFriend.Add(obj);
		}
	}



	/// <summary>
	/// Removes the row from both collections. Destroy is deferred to the end of the frame, unlike
	/// the DestroyImmediate used during a rebuild.
	/// </summary>
	public void deleteOnlineItem(int id){
		
		if(!sortOnlineItems.ContainsKey(id)){
			return;
		}
		GameObject item=sortOnlineItems[id];
		OnlineFriend.Remove(item);
		Destroy(item);
		sortOnlineItems.Remove(id);
		modify=true;
	}


	/// <summary>
	/// Acts only on release and only from friend view. It hides the friend rows, then reactivates
	/// every row and restacks them in dictionary enumeration order.
	/// </summary>
	void OnPress(bool pressed){
	
		if(pressed)return;
		if(Befirend){
			gameObject.GetComponentInChildren<UISlicedSprite>().spriteName="hallScene_onlineListActivity";
			OnLineFriendsScript.friendsObject.GetComponentInChildren<UISlicedSprite>().spriteName="hallScene_onlineListNonActivity";
			
			
			
			for(int i =0;i<OnlineFriend.Count;i++){
				
				GameObject friendItem = OnlineFriend[i];
				friendItem.SetActive(false);
				
			}

			int index = 0;
			foreach(GameObject item in sortOnlineItems.Values){
				item.SetActive(true);
				item.transform.localPosition=new Vector3(0,index*itemHeight,0);
				index ++;
			}
			modify = true;
			Befirend=false;
		}
		
    }
}
