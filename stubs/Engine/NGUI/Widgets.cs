// Stand-in for NGUI 2.x widgets: UIWidget, UILabel, UISprite, UISlicedSprite, UIFilledSprite, UITexture, UIAtlas, UIPanel.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public float alpha { get { return color.a; } set { color.a = value; } }
	public Transform cachedTransform { get { return transform; } }

	// NGUI 2.x sizes a widget by its scale; this is its extent in local units before that scale.
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}
}

public class UILabel : UIWidget
{
	string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
	public string Text { get { return text; } set { text = value; } }
	// Wrap width in pixels; 0 never wraps. The label's scale is its font size in pixels.
	public int lineWidth;

	// Measured in ems: a wide (CJK) character takes one, any other half of one.
	public override Vector2 relativeSize
	{
		get
		{
			float limit = lineWidth > 0 && transform.localScale.x > 0 ? lineWidth / transform.localScale.x : float.MaxValue;
			float widest = 0;
			int lines = 0;
			foreach (string line in mText.Split('\n'))
			{
				float w = 0;
				lines++;
				foreach (char c in line)
				{
					float cw = c >= 0x2E80 ? 1f : 0.5f;
					if (w + cw > limit && w > 0) { widest = Mathf.Max(widest, w); w = 0; lines++; }
					w += cw;
				}
				widest = Mathf.Max(widest, w);
			}
			return new Vector2(widest, lines);
		}
	}

	// Height of the whole text in pixels.
	public int getLineHeight() { return Mathf.RoundToInt(relativeSize.y * transform.localScale.y); }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UIAtlas.Sprite s = atlas == null ? null : atlas.GetSprite(spriteName);
		if (s != null) transform.localScale = new Vector3(s.outer.width, s.outer.height, 1);
	}
}

public class UISlicedSprite : UISprite { }
public class UIFilledSprite : UISprite { }

public class UITexture : UIWidget
{
	public Material material;

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture t = material == null ? null : material.mainTexture;
		if (t != null) transform.localScale = new Vector3(t.width, t.height, 1);
	}
}

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
		public Rect outer;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name) { return spriteList.Find(s => s.name == name); }
}

public class UIPanel : MonoBehaviour
{
	// Clip rectangle: centre x, centre y, width, height.
	public Vector4 clipRange;
}
