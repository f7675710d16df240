// Stand-in for NGUI 2.x controls and layout: UIButtonColor, UIButton, UIButtonMessage, UICheckbox, UISlider, UIInput, UICamera, UIRoot, UIAnchor, UIGrid, UIDraggablePanel, UIDragPanelContents.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	// The object whose colour reacts to the button; itself unless set.
	public GameObject tweenTarget;
	void Awake() { if (tweenTarget == null) tweenTarget = gameObject; }
}

public class UIButton : UIButtonColor { }

// On a click, calls functionName on target (itself unless set), passing this object.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

// A click flips it; a change calls functionName(bool) on eventReceiver (itself unless set). Inside a radio group
// (radioButtonRoot) a checked box stays checked on a click and checking one unchecks the others.
public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public Transform radioButtonRoot;
	public bool optionCanBeNone;
	bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			if (value && radioButtonRoot != null)
				foreach (var other in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
					if (other != this && other.radioButtonRoot == radioButtonRoot) other.isChecked = false;
			if (!string.IsNullOrEmpty(functionName))
				(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick()
	{
		if (!enabled || (mChecked && radioButtonRoot != null && !optionCanBeNone)) return;
		isChecked = !mChecked;
	}
}

// Value 0..1; a change calls functionName(float) on eventReceiver (itself unless set).
public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float mValue = 1;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (!string.IsNullOrEmpty(functionName))
				(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	// Caret position along the line (set by the chat box).
	public float mPosition;
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; if (label != null) label.text = mText; }
	}
}

public class UICamera : MonoBehaviour
{
	public static GameObject selectedObject;
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();
	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
	public Side side = Side.Center;
	public UIWidget widgetContainer;
	public Vector2 relativeOffsetPixel;
}

// Lays its active children out in cells, row after row (Horizontal) or column after column (Vertical), at Start and
// whenever repositionNow is set.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200, cellHeight = 200;
	public bool sorted, hideInactive = true;
	public bool repositionNow;

	void Start() { Reposition(); }
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	public void Reposition()
	{
		var items = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) items.Add(t);
		}
		if (sorted) items.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int x = 0, y = 0;
		foreach (Transform t in items)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; y++; }
		}
	}
}

public class UIDraggablePanel : MonoBehaviour { }

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}
