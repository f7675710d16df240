/*
 * Stacks chat item clones downward under grid. Each AddChatItem places a new clone 40 units below
 * the previous one, starting at y 51. Example: the third item lands at y 51 - 80 = -29.
 */
using UnityEngine;

public class testRectTransform : MonoBehaviour {

    public GameObject grid;
    public GameObject chatItem;
    float totalSpace;
    float space = 10;
    Vector3 startVt3 = new Vector3(0,51,0);
	// Use this for initialization
	void Start () {
       
	}

    public void AddChatItem()
    {
        var gameObj = InitObj();
        gameObj.transform.localPosition = startVt3 - new Vector3(0,totalSpace,0);
        totalSpace += space + 30;
    }

    public GameObject InitObj()
    {
        GameObject item = Object.Instantiate(chatItem) as GameObject;
        item.transform.parent = grid.transform;
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
        return item;
    }
	// Update is called once per frame
	void Update () {
	
	}
}
