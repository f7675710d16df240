/*
 * Buttons that jump the shop to its chips or gems page by calling ChipGetGemTite with 0 or 1 on
 * the FP_ShopItemTitle found at Panel/ShopPrefab/GetGems. The button named GetGemButton hides
 * itself when the player's show_agent is 0.
 */
using UnityEngine;
using Cyrador.Game;

public class FP_shop_getGem : MonoBehaviour {

	public enum GetButton
	{
		getchips,
		getgems
	}
	
	public GetButton getbt;

	// Use this for initialization
	void Start () {
        if(HallInfo.instance.player.show_agent == 0 && transform.name == "GetGemButton") {
            this.gameObject.SetActive(false);
        }

	}
	
	// Update is called once per frame
	void Update () {
   
	}

	public void OnClick()
	{
		switch(getbt)
		{
			case GetButton.getchips:
                GameObject.Find("Panel").transform.FindChild("ShopPrefab").transform.FindChild("GetGems").GetComponent<FP_ShopItemTitle>().ChipGetGemTite(0);

				break;
			case GetButton.getgems:
                GameObject.Find("Panel").transform.FindChild("ShopPrefab").transform.FindChild("GetGems").GetComponent<FP_ShopItemTitle>().ChipGetGemTite(1);
				break;
		}
		
	}
}
