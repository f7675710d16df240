/*
 * Points this object's UIButtonMessage target at the scene's GameSceneManager object on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BJGameSureBetButton : MonoBehaviour
{
    private void Start()
    {
        gameObject.GetComponent<UIButtonMessage>().target = GameObject.Find("GameSceneManager");
    }
}
