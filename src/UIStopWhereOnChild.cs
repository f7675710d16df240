/*
 * Pins the local position to its value at enable, resetting it in LateUpdate so that moves made
 * during Update never show.
 */
using UnityEngine;

/// <summary>
/// 列表不够一屏时开启：面板停在原处，不随拖动滚走。
/// </summary>
public class UIStopWhereOnChild : MonoBehaviour
{
	private Vector3 stopPos;

	void OnEnable()
	{
		stopPos = transform.localPosition;
	}

	void LateUpdate()
	{
		transform.localPosition = stopPos;
	}
}
