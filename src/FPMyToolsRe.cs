/*
 * Fills the owned-items tab with one FPMyToolItemDr row per entry of FPanelData.MyWorkCardList
 * when its checkbox becomes checked. The HTTP callbacks only log.
 */
using System.Collections;
using UnityEngine;

public class FPMyToolsRe : MonoBehaviour, BGIRequestResult {
	private ArrayList prefabsList = new ArrayList();
	public UIGrid FPanelListViewGrid;
	public GameObject FPanelToolsItemPrefab;
	private const int ReqCardFrTag = 1;
	
	void BGIRequestResult.requestSuccessed(string responeStr ,int requestTag){
		Debug.LogWarning(responeStr);
		if (requestTag == ReqCardFrTag) {
		}
	}
	
	void BGIRequestResult.requestFail(int requestTag){
		if (requestTag == ReqCardFrTag) {
			Debug.Log("FPMyBankBtDriver get content  fail!");
		}
	}
	
	void BGIRequestResult.requestSuccessedTexture(Texture texure ,int requestTag){
	}	
	
	private void OnActivate()
	{
		if (!GetComponent<UICheckbox> ().isChecked)
						return;
		refreshList ();
	}

	/// <summary>
	/// Every call destroys the previous rows and rebuilds them from MyWorkCardList, so the tab
	/// shows the latest owned list. A null list leaves the grid empty. buyType is set before
	/// workCardItem because that setter reads it.
	/// </summary>
	public void refreshList()
	{
		Debug.Log ("FPanelRefresh.OnActivate");
		foreach (GameObject go in prefabsList) {
			Destroy(go);
		}
		prefabsList.Clear ();
		
		if (FPanelData.MyWorkCardList == null) {
			return;
		}
		
		int len = FPanelData.MyWorkCardList.Count;
		Debug.Log("len=" + len + " ");
		for (int i=0; i<len; i++) {
			GameObject gameObj = Instantiate(FPanelToolsItemPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			Destroy(gameObj.GetComponent<UIPanel>());
			gameObj.transform.parent = FPanelListViewGrid.transform;
			gameObj.transform.localScale = new Vector3(1,1,1);
			
			gameObj.transform.localPosition = new Vector3(0,0,-1);
			
			prefabsList.Add(gameObj);
			
			FPWorkCardItem item = (FPWorkCardItem)FPanelData.MyWorkCardList[i];
			FPMyToolItemDr fpBuyItemDr =gameObj.GetComponent<FPMyToolItemDr> ();
			fpBuyItemDr.buyType = FPMyToolItemDr.BuyType.workCard;
			fpBuyItemDr.workCardItem = item;
		}
		// Makes the grid lay out the rebuilt rows.
		FPanelListViewGrid.GetComponent<UIGrid>().repositionNow = true;
	}
	
	void OnDestroy(){
	}

}
