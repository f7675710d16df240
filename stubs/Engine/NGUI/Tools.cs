// Stand-in for NGUI 2.x helpers: BetterList<T>, NGUITools, NGUIMath.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T> : IEnumerable<T>
{
	readonly List<T> items = new List<T>();
	public int size { get { return items.Count; } }
	public T this[int i] { get { return items[i]; } set { items[i] = value; } }
	public void Add(T item) { items.Add(item); }
	public bool Remove(T item) { return items.Remove(item); }
	public void RemoveAt(int index) { items.RemoveAt(index); }
	public void Clear() { items.Clear(); }
	public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
	IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
}

public static class NGUITools
{
	// A copy of prefab (or a new empty object) placed under parent at its origin, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// A new child carrying a T, drawn above every widget already under go.
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = -1;
		foreach (var w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth);
		GameObject child = AddChild(go, null);
		child.name = typeof(T).Name;
		T widget = child.AddComponent<T>();
		widget.depth = depth + 1;
		return widget;
	}
}

public static class NGUIMath
{
	// 0xRRGGBBAA.
	public static Color HexToColor(uint val)
	{
		return new Color(((val >> 24) & 0xFF) / 255f, ((val >> 16) & 0xFF) / 255f, ((val >> 8) & 0xFF) / 255f, (val & 0xFF) / 255f);
	}

	// The box around every active widget at or under root, in root's local space. A label's box hangs down and right
	// from its origin, any other widget's is centred on it.
	public static Bounds CalculateRelativeWidgetBounds(Transform root)
	{
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (var w in root.GetComponentsInChildren<UIWidget>())
		{
			Vector2 s = w.relativeSize;
			Vector3 lo = w is UILabel ? new Vector3(0, -s.y, 0) : new Vector3(-s.x / 2, -s.y / 2, 0);
			Vector3 hi = lo + new Vector3(s.x, s.y, 0);
			foreach (Vector3 c in new[] { lo, hi, new Vector3(lo.x, hi.y, 0), new Vector3(hi.x, lo.y, 0) })
			{
				Vector3 p = c;
				for (Transform t = w.transform; t != root && t != null; t = t.parent)
					p = t.localRotation * Vector3.Scale(p, t.localScale) + t.localPosition;
				if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}
}
