/*
 * Keeps the hall chat history. AddChatMsg appends every message to the shared public list, and
 * also to the private list when type is 0 and result is not 5, then trims the oldest entries from
 * a list once it holds more than 50.
 */
using UnityEngine;

public class HallFloatChatMsg : MonoBehaviour {

	public static HallFloatChatMsg intance=null;

	void Awake(){
		intance=this;
	}
	
	public void AddChatMsg(NChatMsg  body){
		FPanelData.pubNChatMsgList.Add(body);
		if(body.type==0 && body.result!=5){
			FPanelData.priNChatMsgList.Add(body);
		}
		if(FPanelData.pubNChatMsgList.Count>50){
			FPanelData.pubNChatMsgList.RemoveRange(0,FPanelData.pubNChatMsgList.Count-50-1);//以免聊天内容过多
		}
		if(FPanelData.priNChatMsgList.Count>50){
			FPanelData.priNChatMsgList.RemoveRange(0,FPanelData.priNChatMsgList.Count-50-1);//以免聊天内容过多
		}
	}
}
