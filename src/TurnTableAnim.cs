/*
 * Reward coin motion with DOTween: Chip_Anim and Stone_Anim both drop the object in, and stoneAnim
 * moves it to a given spot in 0.3 s.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 转盘奖励的筹码/钻石：从零缩放落到转盘上散开，再飞向计数处。
/// </summary>
public class TurnTableAnim : MonoBehaviour
{
	public void Chip_Anim()
	{
		dropIn();
	}

	public void Stone_Anim()
	{
		dropIn();
	}

	public void stoneAnim(Vector3 endPos)
	{
		transform.DOLocalMove(endPos, 0.3f);
	}

	private void dropIn()
	{
		// A random spot within ±120 x and ±80 y. The object starts 150 above it, slides down in
		// 0.4 s and scales to 1 in 0.3 s.
		Vector3 endPos = new Vector3(Random.Range(-120f, 120f), Random.Range(-80f, 80f), 0f);
		transform.localPosition = endPos + new Vector3(0f, 150f, 0f);
		transform.DOScale(Vector3.one, 0.3f);
		transform.DOLocalMove(endPos, 0.4f);
	}
}
