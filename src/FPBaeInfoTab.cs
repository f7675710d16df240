/*
 * On activation, if this tab's checkbox is checked, asks the linked base-info panel's driver to
 * load user info.
 */
using UnityEngine;
public class FPBaeInfoTab : MonoBehaviour
{
    public GameObject baseInfoPanel;
    private void OnActivate()
    {
        bool isChecked = base.GetComponent<UICheckbox>().isChecked;
        if (isChecked)
        {
            this.baseInfoPanel.GetComponent<FPBaseInfoDriver>().getUserInfo();
        }
    }
}
