// Stand-in for NGUI 2.x's UICheckboxControlledObject: shows its target while the checkbox on its object is checked (hides it with inverse).
using UnityEngine;

public class UICheckboxControlledObject : MonoBehaviour
{
	public GameObject target;
	public bool inverse;

	void OnEnable()
	{
		UICheckbox chk = GetComponent<UICheckbox>();
		if (chk != null) OnActivate(chk.isChecked);
	}

	void OnActivate(bool isActive)
	{
		if (target != null) target.SetActive(inverse ? !isActive : isActive);
	}
}
