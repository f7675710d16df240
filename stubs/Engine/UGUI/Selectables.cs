// Stand-in for Unity's uGUI controls (UnityEngine.UI): Selectable, Button, Toggle, Slider, InputField.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		/// <summary>
		/// Unity also requires every enclosing CanvasGroup to allow interaction.
		/// </summary>
		protected bool CanClick() { return interactable && isActiveAndEnabled; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>
		/// The pointer button is not checked; Unity's Button ignores all but left clicks.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) { if (CanClick()) onClick.Invoke(); }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		public bool isOn
		{
			get { return on; }
			set { if (on == value) return; on = value; onValueChanged.Invoke(on); }
		}

		public void OnPointerClick(PointerEventData eventData) { if (CanClick()) isOn = !isOn; }
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0, maxValue = 1;
		float val;
		public float value
		{
			get { return val; }
			set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == val) return; val = v; onValueChanged.Invoke(val); }
		}
	}

	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }
		public class SubmitEvent : UnityEvent<string> { }
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();
		string txt = "";
		public string text
		{
			get { return txt; }
			set { string v = value ?? ""; if (v == txt) return; txt = v; onValueChanged.Invoke(txt); }
		}
	}
}
