/*
 * Slides the desks so that the chosen one sits at x 0 and desk i at (i - index) * spacing, and
 * fades out every desk more than one step away.
 */
using UnityEngine;

/// <summary>
/// 旧版大厅的转盘式选桌：选中的桌居中，两侧的桌依次排开并淡出。
/// </summary>
public class newcoverflow : MonoBehaviour
{
	/// <summary>
	/// This field is static, so the last choice outlives a scene reload and Start returns to it.
	/// </summary>
	public static int currentIndex = -1;

	public Desk[] desks;
	public float spacing = 320f;

	void Start()
	{
		moveSlider(currentIndex < 0 ? 0 : currentIndex);
	}

	public void moveSlider(int index)
	{
		if (index < 0 || index >= desks.Length)
			return;
		currentIndex = index;
		for (int i = 0; i < desks.Length; i++)
		{
			TweenPosition.Begin(desks[i].gameObject, 0.3f, new Vector3((i - index) * spacing, 0f, 0f));
			TableShowController table = desks[i].GetComponent<TableShowController>();
			table.FadeTo(Mathf.Abs(i - index) > 1 ? 0f : 1f, 0.3f);
			table.isCenter = i == index;
		}
	}
}
