/*
 * Ticks the PropsShop tab checkbox under checkTabs on Awake, selecting that tab.
 */
using UnityEngine;

public class FPPropStartDr : MonoBehaviour
{
	public GameObject checkTabs;

    private void Awake()
    {
        checkTabs.transform.Find("PropsShop").GetComponent<UICheckbox>().isChecked = true;
    }
}
