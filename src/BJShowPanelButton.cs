/*
 * Adds the shared press-scale animation at 0.95 and subscribes OnClick to this object's clicks in
 * Awake.
 */
using UnityEngine;

public class BJShowPanelButton : MonoBehaviour
{
    void Awake()
    {
        FPanelHelper.ButtEnlargeAnim(this.gameObject, new Vector3(0.95f, 0.95f, 0.95f),0.07f);
        UUIEventListener.Get(gameObject).onClick += OnClick;
    }

    void OnClick(GameObject obj)
    {

    }
}
