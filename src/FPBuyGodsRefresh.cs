using System.Collections;
using UnityEngine;

/// <summary>
/// The chip tab of the buy panel: one FPBuyItemDr row per chip pack of the shop list
/// (FPanelData.shopChipsItems), rebuilt on each refresh.
/// </summary>
public class FPBuyGodsRefresh : MonoBehaviour {
	private ArrayList prefabsList = new ArrayList();
	public GameObject FPanelBuyItemPrefab;
	public UIGrid FPanelListViewGrid;

	private void OnActivate()
	{
		if (!GetComponent<UICheckbox> ().isChecked)
			return;
		refreshList ();
	}

	public void refreshList()
	{
		foreach (GameObject go in prefabsList) {
			Destroy(go);
		}
		prefabsList.Clear ();

		for (int i=0; i<FPanelData.shopChipsItems.Count; i++) {
			GameObject gameObj = Instantiate(FPanelBuyItemPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			Destroy(gameObj.GetComponent<UIPanel>());
			gameObj.transform.parent = FPanelListViewGrid.transform;
			gameObj.transform.localScale = new Vector3(1,1,1);
			gameObj.transform.localPosition = new Vector3(0,0,-1);
			prefabsList.Add(gameObj);

			FPBuyItemDr fpBuyItemDr = gameObj.GetComponent<FPBuyItemDr> ();
			fpBuyItemDr.buyType = FPBuyItemDr.BuyType.chip;
			fpBuyItemDr.fpPayItem = (FPPayItem)FPanelData.shopChipsItems[i];
		}
		FPanelListViewGrid.repositionNow = true;
	}
}
