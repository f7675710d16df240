/*
 * Reports the width and height of this object's RectTransform for panels cloned to fill it.
 */
using UnityEngine;

/// <summary>
/// 挂在 Canvas 上，给出 UI 根的宽高，克隆出来的面板按它铺满。
/// </summary>
public class UGUI_RootHelper : MonoBehaviour
{
	public static UGUI_RootHelper intance;

	public float mRootWidth
	{
		// Read on every call, so it follows any resize of the root.
		get { return GetComponent<RectTransform>().rect.width; }
	}

	public float mRootHight
	{
		get { return GetComponent<RectTransform>().rect.height; }
	}

	void Awake()
	{
		intance = this;
	}
}
