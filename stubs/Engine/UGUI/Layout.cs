// Stand-in for Unity's uGUI layout and raycasting (UnityEngine.UI): layout groups (their settings) and GraphicRaycaster.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour { }

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize = new Vector2(100, 100);
		public Vector2 spacing;
		public int constraintCount = 2;
	}

	public class GraphicRaycaster : UIBehaviour
	{
		internal static readonly List<GraphicRaycaster> active = new List<GraphicRaycaster>();

		void OnEnable() { active.Add(this); }
		void OnDisable() { active.Remove(this); }

		// A hit is every enabled raycast-target Graphic below this object whose screen rectangle holds the position;
		// screen space is world space here. depth is the draw order (later in the hierarchy draws on top).
		public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			var graphics = GetComponentsInChildren<Graphic>();
			var corners = new Vector3[4];
			for (int i = 0; i < graphics.Length; i++)
			{
				var g = graphics[i];
				if (!g.raycastTarget || !g.isActiveAndEnabled || g.rectTransform == null) continue;
				g.rectTransform.GetWorldCorners(corners);
				Vector2 q = eventData.position;
				if (q.x >= Mathf.Min(corners[0].x, corners[2].x) && q.x <= Mathf.Max(corners[0].x, corners[2].x)
					&& q.y >= Mathf.Min(corners[0].y, corners[2].y) && q.y <= Mathf.Max(corners[0].y, corners[2].y))
					resultAppendList.Add(new RaycastResult { gameObject = g.gameObject, depth = i });
			}
		}
	}
}
