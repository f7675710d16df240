// Stands in for a prefab's persistent click entry with an int argument (a uGUI Button's On Click calling its panel): a click
// sends method(argument) up the hierarchy. Its fields are data, so a copy of the prefab keeps the entry.
using UnityEngine;
using UnityEngine.EventSystems;

public class PrefabCall : MonoBehaviour, IPointerClickHandler
{
	public string method;
	public int argument;

	public void OnPointerClick(PointerEventData eventData)
	{
		SendMessageUpwards(method, argument);
	}
}
