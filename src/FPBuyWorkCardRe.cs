/*
 * Fills the shop tab with one FPBuyItemDr row per entry of FPanelData.WorkAndPreItems when its
 * checkbox becomes checked. The HTTP callbacks only log.
 */
using System.Collections;
using UnityEngine;

public class FPBuyWorkCardRe : MonoBehaviour, BGIRequestResult {
	private ArrayList prefabsList = new ArrayList();
	public GameObject FPanelBuyItemPrefab;
	public UIGrid FPanelListViewGrid;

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
	/// Rows are built once: while prefabsList holds rows, the method returns at once, so later
	/// changes to WorkAndPreItems do not appear. Each copy loses its UIPanel and is parented to the
	/// grid at unit scale. buyType is set before workCardItem because that setter reads buyType to
	/// pick the price.
	/// </summary>
	public void refreshList()
	{
		Debug.Log ("FPanelRefresh.OnActivate");
		if(prefabsList.Count>0)
			return;
		foreach (GameObject go in prefabsList) {
			Destroy(go);
		}
		prefabsList.Clear ();
		
		if (FPanelData.WorkAndPreItems == null) {
			return;
		}
		
		int len = FPanelData.WorkAndPreItems.Count;
		
		for (int i=0; i<len; i++) {
			GameObject gameObj = Instantiate(FPanelBuyItemPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			Destroy(gameObj.GetComponent<UIPanel>());
			gameObj.transform.parent = FPanelListViewGrid.transform;
			gameObj.transform.localScale = new Vector3(1,1,1);
			
			gameObj.transform.localPosition = new Vector3(0,0,-1);
			
			prefabsList.Add(gameObj);
			
			FPWorkCardItem item = (FPWorkCardItem)FPanelData.WorkAndPreItems[i];
			FPBuyItemDr fpBuyItemDr =gameObj.GetComponent<FPBuyItemDr> ();
			fpBuyItemDr.buyType = FPBuyItemDr.BuyType.workCard;
			fpBuyItemDr.workCardItem = item;
		}
		// Asks the grid to lay out the new rows on its next update.
		FPanelListViewGrid.GetComponent<UIGrid>().repositionNow = true;
	}
	
	void OnDestroy(){
	}
}
