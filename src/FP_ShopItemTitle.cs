/*
 * Switches the shop between its three pages. OnClick finds this object's name in GemTitles and
 * uses that position as the page index, and ChipGetGemTite lets other scripts switch by index
 * directly. Either path shows only the matching GemButt page and highlights its title.
 */
using UnityEngine;

	public class FP_ShopItemTitle : MonoBehaviour {

    public GameObject[] GemTitleButt = new GameObject[3];
    public GameObject[] GemButt = new GameObject[3];

    public string[] GemTitles = new string[]{"GetChips","GetGems","GemGetChips"};

	
    public void Start() {

    }

    public void OnClick() {
        for (int i=0;i<3;i++){
            if(transform.name == GemTitles[i]){
                GemGetChipsChange(i);
                GemTitleChange(i);
            }
        }
    }

    //data过来改变标题，修改标题颜色位置
    private void GemGetChipsChange(int index) {
        for(int i=0;i<3;i++){
            GemButt[i].SetActive(index == i);
        }
    }
    //title
    public void GemTitleChange(int index) {
        for (int i=0;i<3;i++){
            // In each title, child 1 is a highlight sprite shown only when selected, and child 2
            // is a label that is white when selected and gray otherwise.
            GemTitleButt[i].transform.GetChild(1).GetComponent<UISprite>().enabled = index == i? true : false;
            GemTitleButt[i].transform.GetChild(2).GetComponent<UILabel>().color = index == i? Color.white : Color.gray;
        }
    }

    /// <summary>
    /// 调配每个分页
    /// </summary>
    public void ChipGetGemTite(int index) {
        GemGetChipsChange(index);
        GemTitleChange(index);
    }
}
