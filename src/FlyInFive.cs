/*
 * Scales its object from zero up to its starting scale over flyTime seconds. After stayTime more
 * seconds, it calls animationDone once with seatPos.
 */
using UnityEngine;

/// <summary>
/// 五小龙特效：从远处飞近（由小放大到原大小），停留片刻后通知玩家动画结束。
/// </summary>
public class FlyInFive : MonoBehaviour
{
	public delegate void AnimationDone(int index);
	public AnimationDone animationDone;

	public float flyTime = 0.5f;
	public float stayTime = 1.0f;

	public int seatPos = -1;

	private Vector3 endScale;
	private float time = 0f;
	private bool isDone = false;

	void Start()
	{
		endScale = transform.localScale;
		transform.localScale = Vector3.zero;
	}

	void Update()
	{
		time += Time.deltaTime;
		transform.localScale = endScale * Mathf.Clamp01(time / flyTime);
		// isDone makes the callback fire only once. With the defaults, it fires on the first frame
		// at or past 1.5 s.
		if (time >= flyTime + stayTime && isDone == false)
		{
			isDone = true;
			animationDone(seatPos);
		}
	}

	// 必须在第一次 Update 之前调用
	public void initListener(BJGamePlayer gamePlayer, int posIndex)
	{
		seatPos = posIndex;
		animationDone = new AnimationDone(gamePlayer.animationDone);
	}
}
