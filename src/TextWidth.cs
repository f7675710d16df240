/*
 * Sizes a Text to its wrapped content and gives its parent the same height.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 挂在滚动列表里的 Text 上：按文字宽度折成几行，算出高度，撑开自身和所在的 grid。
/// </summary>
public class TextWidth : MonoBehaviour
{
	public float lineSpacing = 1.2f;

	public void refashGridHight()
	{
		Text text = GetComponent<Text>();
		RectTransform rect = GetComponent<RectTransform>();
		float width = rect.rect.width;
		// preferredWidth 450 in a width of 200 gives 3 lines. At fontSize 20 and spacing 1.2 that
		// is 72. A zero width counts as one line.
		int lines = width > 0f ? Mathf.Max(1, Mathf.CeilToInt(text.preferredWidth / width)) : 1;
		float hight = lines * text.fontSize * lineSpacing;
		rect.sizeDelta = new Vector2(rect.sizeDelta.x, hight);
		RectTransform grid = transform.parent as RectTransform;
		// The parent gets this text's height, not the sum of its children.
		if (grid != null)
			grid.sizeDelta = new Vector2(grid.sizeDelta.x, hight);
	}
}
