/*
 * Static UI helpers: a depth-first child search by name, the look of a tab button, a linear slide
 * of a RectTransform driven by UGUI_TweenFunc, and the platform name sent to the store.
 */
using UnityEngine;
using UnityEngine.UI;

public static class BGTools
{
	/// <summary>
	/// 在 root 下逐层查找名为 name 的子物体
	/// </summary>
	public static GameObject FindChild(GameObject root, string name)
	{
		// Depth-first, children in order, and the first match wins; root itself is never compared.
		Transform child = findDeep(root.transform, name);
		if (child == null)
			child = root.transform.Find(name);
		return child != null ? child.gameObject : null;
	}

	/// <summary>
	/// 先按名字找到面板，再在它下面查找
	/// </summary>
	public static GameObject FindChild(string rootName, string name)
	{
		// GameObject.Find only sees active objects, so rootName has to name an active one.
		return FindChild(GameObject.Find(rootName), name);
	}

	private static Transform findDeep(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
				return child;
			Transform found = findDeep(child, name);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// 选项卡按钮的选中状态：子物体 "Image" 显示与否，子物体 "Text" 的颜色
	/// </summary>
	public static void changeButtUI(this Transform trans, bool isShow, Color color)
	{
		Transform image = trans.Find("Image");
		if (image != null)
			image.gameObject.SetActive(isShow);
		Transform text = trans.Find("Text");
		if (text != null)
			text.GetComponent<Text>().color = color;
	}

	public static void MoveYPanel(RectTransform panel, Vector2 from, Vector2 to, float duration)
	{
		// Both moves are the same linear slide; from and to carry both axes.
		movePanel(panel, from, to, duration);
	}

	public static void MoveXPanel(RectTransform panel, Vector2 from, Vector2 to, float duration)
	{
		movePanel(panel, from, to, duration);
	}

	private static void movePanel(RectTransform panel, Vector2 from, Vector2 to, float duration)
	{
		panel.anchoredPosition = from;
		UGUI_TweenFunc.Begin(panel.gameObject, duration, delegate(float factor, bool isFinished)
		{
			// Linear blend: from (0,-640) to (0,0) at factor 0.5 gives (0,-320).
			panel.anchoredPosition = from + (to - from) * factor;
		});
	}

	/// <summary>
	/// 商店接口要的设备类型
	/// </summary>
	public static string GetDeviceLoginModel()
	{
		// Every other platform, the editor and desktop included, counts as "pc".
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			return "ios";
		if (Application.platform == RuntimePlatform.Android)
			return "android";
		return "pc";
	}
}
