/*
 * Handles the quick-start button. A click needs both a room list and a player, then enters a game
 * unless the player's chips fall below every room's minimum buy-in, in which case the table camera
 * is switched off instead.
 */
using UnityEngine;
using Cyrador.Game;
public class QuickStartButtonScript : MonoBehaviour {

	int roomindex = 0;
	void Start () {
	}
	
	void Update () {
	
	}
	void OnClick(){

		if (HallInfo.instance.roomlist == null) {
			return;
		}
		if (HallInfo.instance.player == null) {
			return;
		}

		// An empty room list also counts as unaffordable, because 0 equals 0.
		int buttonCount = 0;
		for(int i=0;i<HallInfo.instance.roomlist.Count;i++){
			if(HallInfo.instance.player.chip<HallInfo.instance.roomlist[i].minBringChip)
			{
				buttonCount++;
			}
		}

		//筹码不够
		if(buttonCount==HallInfo.instance.roomlist.Count){
			disableHallsCamera();
			return;
		}
 
		Global.goToGame();

	}
	
	void startShopping(){
		HallsRechargeDr.startRecharge();
	}

	private void disableHallsCamera(){
		GameObject hallsCamera = GameObject.Find("TableCamera");
		if(hallsCamera!= null){
			if(Global.isInHall()){
				hallsCamera.GetComponent<Camera>().enabled=false;
			}
			hallsCamera.GetComponent<UICamera>().enabled=false;
		}
	}
}
