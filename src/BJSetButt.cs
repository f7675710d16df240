/*
 * A click clones hallSettingPanel under the object named Canvas, sizes it to the root width and
 * height from UGUI_RootHelper, and closes the game menu panel.
 */
using Cyrador;
using UnityEngine;

public class BJSetButt : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        UUIEventListener.Get(gameObject).onClick += (GameObject go) =>
        {
            CloneSetObj();
        };
        FPanelHelper.ButtEnlargeAnim(this.gameObject, new Vector3(0.9f, 0.9f, 0.9f),0.07f);
    }

    private void CloneSetObj()
    {
        // GameObject.Find returns null when no active object has this name, and the .transform
        // access then throws.
        Transform Canvas = GameObject.Find("Canvas").transform;
        GameObject hallSetting = FPanelHelper.CloneObj(Canvas, "hallSettingPanel");
        float w = UGUI_RootHelper.intance.mRootWidth;
        float h = UGUI_RootHelper.intance.mRootHight;
        hallSetting.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        BJGameMenuContral.intance.MovePanel(null);
    }
}
