// Stand-in for iTween: MoveTo/ScaleTo as components that ease the object there over time and then remove themselves; Resume; Defaults.isLocal.
using UnityEngine;

public class iTween : MonoBehaviour
{
	public static class Defaults
	{
		// Whether MoveTo works in the parent's space; read when a tween is made.
		public static bool isLocal;
	}

	enum Kind { Move, Scale }
	Kind kind;
	bool local;
	Vector3 from, to;
	float time, elapsed;
	bool begun;

	public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, Kind.Move, position, time); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, scale, time); }

	// Starts every paused (disabled) tween on target again.
	public static void Resume(GameObject target)
	{
		foreach (var t in target.GetComponents<iTween>()) t.enabled = true;
	}

	static void Launch(GameObject target, Kind kind, Vector3 to, float time)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.local = Defaults.isLocal;
		t.to = to;
		t.time = time;
	}

	Vector3 Value
	{
		get { return kind == Kind.Scale ? transform.localScale : local ? transform.localPosition : transform.position; }
		set { if (kind == Kind.Scale) transform.localScale = value; else if (local) transform.localPosition = value; else transform.position = value; }
	}

	void Update()
	{
		if (!begun) { from = Value; begun = true; }
		elapsed += Time.deltaTime;
		float f = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		// Exponential ease-out.
		float k = f >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * f);
		Value = from * (1 - k) + to * k;
		if (f >= 1) Destroy(this);
	}
}
