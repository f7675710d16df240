/*
 * Spins a loading icon every frame and, in the loadlogin state, plays a 0.2 s horizontal scale-in
 * on start; a click destroys the whole object.
 */
using UnityEngine;

public class BastLoading : MonoBehaviour {
	public bool isDelta;
	public GameObject loading_icon;
	float step = 250;
	public enum State
	{
		none,
		loadlogin,
	}
	public State states;
	// Use this for initialization
	void Start () {
		loadAnim ();
	}
	
	// Update is called once per frame
	void Update () {
			// At 250 degrees per second, a 0.02 s frame turns the icon 5 degrees; isDelta picks
			// the direction.
			if (isDelta)
			{
				loading_icon.transform.Rotate(0,0,step*Time.deltaTime);
			}
			else
			{
				loading_icon.transform.Rotate(0,0,-step*Time.deltaTime);
			}

	}

	void loadAnim(){
		if(states==State.loadlogin){
			TweenScale ta=GetComponent<TweenScale>();

			if(ta==null){
				ta=gameObject.AddComponent<TweenScale>();
			}
			ta.method=UITweener.Method.EaseInOut;
			ta.style=UITweener.Style.Once;
			ta.duration=0.2f;
			ta.from=new Vector3(0.2f,1,1);
			ta.to=new Vector3(1,1,1);
			ta.enabled=true;
		}
	}

	public void OnClick(){
		Object.Destroy(this.gameObject);
	}
}
