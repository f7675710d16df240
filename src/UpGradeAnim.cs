/*
 * Shows a level-up popup. PlayAnim fills the level and gold texts, pops the upgrade image with
 * DOTween, then releases 20 gold coin prefabs that fly out and sink. Meanwhile Update keeps
 * spawning twinkling star clones around the image. A click destroys the popup, and the PlayAnim
 * and coin callbacks check target so they stop or clean up once it is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UpGradeAnim : MonoBehaviour
{
	public float STAR_CREATE_INTERVAL = 0.3f; // 创建星星间隔
	public int starInitCount = 2;
	private class Star
	{
		private const float SHINE_LAST = 0.5f;

		private UpGradeAnim parent;

		public Star (UpGradeAnim parent)
		{
			this.parent = parent;
		}

		public void Shine ()
		{

			Image img = parent.upImage;
			Vector3 rePos = img.transform.localPosition;
			float star_width = img.transform.localScale.y;
			// With an upImage y scale of 1, STAR_MIN is 0.4 and STAR_MAX is 0.42, so len falls
			// between -159.6 and 250.42. A negative len puts the star on the opposite side of
			// orient.
			float STAR_MIN = star_width / 2f * 0.8f; //动画影响范围是界面框的80%
			float STAR_MAX = STAR_MIN * 1.05f;
			float orient = Random.Range (0f, Mathf.PI * 2);
			float len = Random.Range (STAR_MIN - 160, STAR_MAX + 250);
			float x = len * Mathf.Sin (orient);
			float y = len * Mathf.Cos (orient);
			// The template's own alpha is set to 0 before cloning so each copy starts invisible
			// and the alpha tween can fade it in.
			parent.jumpingStar.color = new Color (1f, 1f, 1f, 0);

			GameObject star = (GameObject)Object.Instantiate (parent.jumpingStar.gameObject);
			star.transform.parent = parent.transform;
			star.transform.localPosition = new Vector3 (rePos.x + x, rePos.y + y + 160, 0f);
			star.transform.localScale = new Vector3 (0f, 0f, 0f);
			star.SetActive (true);

			// Alpha rises to 1 over SHINE_LAST, then falls to 0 over another SHINE_LAST. Only that
			// second tween destroys the star, about one second after creation, so the 0.45 s
			// shrink of the scale tween finishes first.
			UGUI_UITweener alphaTween = UGUI_TweenAlpha.Begin (star, SHINE_LAST, 1);
			alphaTween.method = UGUI_UITweener.Method.EaseInOut;
			alphaTween.onFinished = delegate(UGUI_UITweener tween) {
				star.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
				alphaTween = UGUI_TweenAlpha.Begin (tween.gameObject, SHINE_LAST, 0);
				alphaTween.method = UGUI_UITweener.Method.EaseInOut;
				alphaTween.onFinished = delegate(UGUI_UITweener uit) {
					Object.Destroy (uit.gameObject);
				};
			};

			UGUI_UITweener scaleTween = UGUI_TweenScale.Begin (star, SHINE_LAST, parent.jumpingStar.transform.localScale);
			scaleTween.method = UGUI_UITweener.Method.EaseInOut;
			scaleTween.onFinished = delegate(UGUI_UITweener tw) {
				star.transform.localScale = parent.jumpingStar.transform.localScale;
				scaleTween = UGUI_TweenScale.Begin (star, 0.45f, new Vector3 (0, 0, 0));
				scaleTween.method = UGUI_UITweener.Method.EaseInOut;
			};
		}
	}

	
	/// <summary>
	/// Container for the gold coins; stars are parented to this object's own transform instead.
	/// </summary>
	public Transform parent;
	public Image jumpingStar;//跳动的星星背景
	public Image upImage;//升级图片
	public Text levelValue;//等级值
	public Text goldvalue;//金币值
	
	GameObject target;
	private float _lastShine = 1f;
	void Awake ()
	{
		target = this.gameObject;
	}

	// Use this for initialization
	void Start ()
	{
		UUIEventListener.Get (target).onClick += Close;
	}
	
	void Close (GameObject obj)
	{
		Debug.LogError ("name---------" + target.name);
		Object.Destroy (target);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// _lastShine starts at 1, above the interval, so the first frame spawns stars at once.
		// Afterwards starInitCount stars appear each time the accumulated deltaTime reaches the
		// interval.
		if (_lastShine >= STAR_CREATE_INTERVAL) {
			_lastShine = 0;
			// 生成新星
			for (int i = 0; i < starInitCount; i++) {
				GenStar ();
			}
		} else {
			_lastShine += Time.deltaTime;
		}
	}
	
	void GenStar ()
	{
		Star s = new Star (this);
		s.Shine ();
	}
	
	//执行动画
	public void PlayAnim (long gold, int level)
	{
		SoundsManager.RewardUpgradeSound ();
		levelValue.text = System.Convert.ToString (level);
		goldvalue.text = System.Convert.ToString (gold);
		upImage.transform.localScale = Vector3.zero;
		upImage.transform.DOScale (new Vector3 (1f, 1.3f, 1f), 0.3f).OnComplete (delegate() {

			// If Close destroyed the popup during the first 0.3 s tween, no coins are spawned.
			if(target == null)
				return;
			int duation = 0;
			upImage.transform.DOScale (Vector3.one, 0.2f).OnComplete (delegate() {
                for (int i = 0; i < 20; i++) {
                    // Integer Random.Range excludes its max, so coins head to x from -500 to 499
                    // and y from 150 to 349.
                    float posx = Random.Range(-500, 500);
                    float posy = Random.Range(150, 350);
                    GameObject obj = Instantiate(Resources.Load("GamePrefab/levelUpGoldAnim")) as GameObject;
                    obj.GetComponent<ImageAnimationUGUI>().m_sep = Random.Range(0.02f, 0.06f);
                    obj.transform.parent = parent;
                    obj.transform.localScale = Vector3.zero;
                    obj.transform.localPosition = Vector3.zero;
                    goldAnim(obj, new Vector3(posx, posy, 0f), duation);
                    duation++;
                }
            });
		});
	}
	private void goldAnim(GameObject obj,Vector3 endPos,int duation){
		FrameDelayCall.Add(new FrameDelayCall.DelayCall(delegate {
            obj.transform.localScale = Vector3.one;
            obj.transform.DOLocalMove(endPos, 0.1f).OnComplete(delegate{
                float speed = 50;
                float currentMove = 0;
                Vector3 pos = obj.transform.localPosition;
                UGUI_TweenFunc.Begin(obj, 3f, delegate(float factor, bool isFinished) {
                    if (target == null) {
                        Destroy(obj);
                        return;
                    }
                    // currentMove adds speed times the current factor on every callback rather
                    // than being set from it, so the total drop depends on how many callbacks run
                    // over the 3 s.
                    currentMove += speed * factor;
                    obj.transform.localPosition = new Vector3(pos.x, pos.y - currentMove, 0);
                    if (isFinished && obj != null) {
                        Destroy(obj);
                    }
                });
            });	
		}), duation, null, false, false);
	}
}
