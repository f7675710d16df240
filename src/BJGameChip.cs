/*
 * Moves one chip sprite between a seat and its bet area with TweenPosition, remembering the seat
 * in fromIndex so later calls can send it back. Position index 0 serves as the banker's bet area.
 */
using UnityEngine;

public class BJGameChip : MonoBehaviour {

    public int fromIndex = -1;
	private Vector3 fromPos = Vector3.zero;

	/*
	 * toIndex 押注对象
	 */
    public void bet(int coinIndex, int toIndex) {
		// bet, Bossbet and stayAt each record toIndex here, and back and bossBackSelf later read
		// it.
		fromIndex = toIndex;
        TweenPosition ta = gameObject.AddComponent<TweenPosition>();
        ta.duration = 0.4f;
		ta.method = UITweener.Method.EaseOut;
        ta.from = BJGameConfigs.getSeatPos(toIndex);
        ta.from.z = 0;
        Vector3 posVec = BJGameConfigs.getBetPos(toIndex);
        // Lands at a random point within betWidth and betHeight of the bet position, so chips on
        // one spot spread out.
        ta.to = new Vector3(posVec.x + Random.Range(-BJGameConfigs.betWidth, BJGameConfigs.betWidth)
                              , posVec.y + Random.Range(-BJGameConfigs.betHeight, BJGameConfigs.betHeight), posVec.z);
        ta.enabled = true;
		fromPos = gameObject.transform.localPosition;
    }

    /*
	 * 庄家下注
	 */
    public void Bossbet(int coinIndex, int toIndex)
    {
        fromIndex = toIndex;
    }

    /// <summary>
    /// Places the chip straight into the bet area with the same random spread and no tween.
    /// </summary>
    public void stayAt(int coinIndex, int toIndex) {
		fromIndex = toIndex;
        Vector3 posVec = BJGameConfigs.getBetPos(toIndex);
        posVec.z = 0;
        gameObject.transform.localPosition = new Vector3 ( posVec.x +
               Random.Range(-BJGameConfigs.betWidth, BJGameConfigs.betWidth)
              , posVec.y + Random.Range(-BJGameConfigs.betHeight, BJGameConfigs.betHeight), posVec.z);
    }

    public void toBanker() {
        TweenPosition ta = gameObject.AddComponent<TweenPosition>();
        ta.duration = 0.4f;
        ta.method = UITweener.Method.EaseOut;
        ta.from = gameObject.transform.localPosition;
        ta.from.z = 0;
        ta.to = BJGameConfigs.getBetPos(0);
        ta.to.z = 0;
		// When the tween finishes it calls clean on this object, which destroys it 0.4 s later.
		ta.callWhenFinished = "clean";
        ta.eventReceiver = gameObject;
        ta.enabled = true;
    }

	public void back(){
		TweenPosition ta = gameObject.AddComponent<TweenPosition>();
		ta.duration = 0.4f;
		ta.method = UITweener.Method.EaseOut;
		ta.from = gameObject.transform.localPosition;
		ta.from.z = 0;
		ta.to = BJGameConfigs.getSeatPos(fromIndex);
		ta.to.z = 0;
		ta.callWhenFinished = "clean";
		ta.eventReceiver = gameObject;
		ta.enabled = true;
	}
    //隐藏庄家区域
    public void bossBackSelf() 
    {
        TweenPosition ta = gameObject.AddComponent<TweenPosition>();
        ta.duration = 0.5f;
        ta.method = UITweener.Method.EaseOut;
        ta.from = BJGameConfigs.getBetPos(0);
        ta.from.z = 0;
        ta.to = BJGameConfigs.getBetPos(fromIndex);
        ta.to.z = 0;

        // After the 0.5 s move from the banker area to this chip's bet area, a call queued with
        // FrameDelayCall starts a 0.4 s tween back to the seat and cleans up when it ends. Any
        // exception thrown there is caught and only logged.
        ta.onFinished = (tween) => {
            FrameDelayCall.Add(() => {
                try
                {
                    TweenPosition ta1 = TweenPosition.Begin(gameObject, 0.4f, BJGameConfigs.getSeatPos(fromIndex));
                    ta1.onFinished = (tweens) =>
                    {
                        clean();
                    };
                }
                catch
                {
                    Debug.Log("该物体一杯删除");
                }
            });
        };
        ta.eventReceiver = gameObject;
        ta.enabled = true;
    }

    public void clean()
    {
        Destroy(this.gameObject, 0.4f);
    }

}
