// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour, EventSystem, event data, raycast results and the pointer handler interfaces.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }

	public class BaseEventData
	{
		/// <summary>
		/// The argument is dropped; Unity's BaseEventData keeps it to reach selectedObject.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position;
		public GameObject pointerPress;
		public int clickCount;
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public int depth;
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current;

		void OnEnable() { if (current == null) current = this; }
		void OnDisable() { if (current == this) current = null; }

		// Every enabled GraphicRaycaster adds its hits; the topmost (deepest in draw order) first.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (var r in UnityEngine.UI.GraphicRaycaster.active.ToArray())
				r.Raycast(eventData, raycastResults);
			// Ordered by depth alone; Unity's RaycastAll first compares raycaster priorities,
			// sorting layers and sorting orders.
			raycastResults.Sort((a, b) => b.depth.CompareTo(a.depth));
		}
	}
}
