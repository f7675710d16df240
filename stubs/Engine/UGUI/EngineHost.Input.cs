// Stand-in for Unity's input path (EventSystem + NGUI's UICamera): the host's Click and Type on one object.
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// Down, up, click, as a tap does: uGUI handlers go to the nearest object upwards that has one (as ExecuteEvents does);
		// an object that no uGUI handler takes is an NGUI one and gets OnPress(true), OnPress(false) and OnClick messages.
		public static void Click(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) throw new InvalidOperationException("cannot click " + (go == null ? "a missing object" : go.name + ": it is inactive"));
			FingerGestures.Tap(Vector2.zero);
			var data = new PointerEventData(EventSystem.current) { clickCount = 1, pointerPress = go };
			bool ugui = Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
			if (!ugui) go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			ugui |= Execute<IPointerUpHandler>(go, h => h.OnPointerUp(data));
			if (!ugui) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			ugui |= Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
			if (!ugui) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		// Typing a whole text and leaving the field: InputField.text (onValueChanged) then onEndEdit, or NGUI's UIInput.text.
		public static void Type(GameObject go, string text)
		{
			if (go == null) throw new InvalidOperationException("cannot type into a missing object");
			// GetComponents: a placeholder object must not grow the wrong kind of field.
			var fields = go.GetComponents<InputField>();
			if (fields.Length > 0) { fields[0].text = text; fields[0].onEndEdit.Invoke(fields[0].text); return; }
			var inputs = go.GetComponents<UIInput>();
			if (inputs.Length == 0) throw new InvalidOperationException("no InputField or UIInput on " + go.name);
			inputs[0].text = text;
		}

		static bool Execute<T>(GameObject go, Action<T> call) where T : class
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				bool handled = false;
				foreach (var c in t.GetComponents<Component>())
				{
					var h = c as T;
					if (h == null || c == null || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
					call(h);
					handled = true;
				}
				if (handled) return true;
			}
			return false;
		}
	}
}
