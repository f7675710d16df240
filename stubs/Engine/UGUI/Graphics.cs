// Stand-in for Unity's uGUI graphics (UnityEngine.UI): Graphic, MaskableGraphic, Text, Image, RawImage, Mask.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;

		// No font files here: a wide (CJK) character takes a full em, any other half an em.
		public float preferredWidth
		{
			get
			{
				float w = 0;
				foreach (char c in text ?? "") w += c >= 0x2E80 ? fontSize : fontSize * 0.5f;
				return w;
			}
		}
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		float fill = 1;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }

		public void SetNativeSize()
		{
			if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Mask : UIBehaviour { }
}
