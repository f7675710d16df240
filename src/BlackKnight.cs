/*
 * Slides its object in from rideDistance units left of the local position it had at Start,
 * linearly over rideTime, holds it there for stayTime, then calls animationDone once with seatPos.
 */
using UnityEngine;

/// <summary>
/// 黑杰克骑士特效：骑士从左侧冲到原位，停留片刻后通知玩家动画结束。
/// </summary>
public class BlackKnight : MonoBehaviour
{
	public delegate void AnimationDone(int index);
	public AnimationDone animationDone;

	public float rideTime = 0.6f;
	public float stayTime = 1.0f;
	public float rideDistance = 3f;

	public int seatPos = -1;

	private Vector3 endPos;
	private float time = 0f;
	private bool isDone = false;

	void Start()
	{
		endPos = transform.localPosition;
	}

	void Update()
	{
		time += Time.deltaTime;
		// The factor climbs from 0 to 1 over rideTime; with the defaults, time 0.3 gives 0.5, so x
		// sits 1.5 units left of endPos.
		float factor = Mathf.Clamp01(time / rideTime);
		transform.localPosition = endPos - new Vector3(rideDistance * (1f - factor), 0f, 0f);
		if (time >= rideTime + stayTime && isDone == false)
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
