/*
 * Plays a one-shot card-polish effect. The diamond scales in, a sound plays, the star animation
 * starts, and a sweep image crosses twice. Only then is the button shown. Clicking it destroys the
 * whole effect object. The steps are chained through DOTween completion callbacks and
 * FrameDelayCall.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class FpProp_PolishCard : MonoBehaviour
{
	public Image star;
	public Image diamImage;
	public UUIEventListener butt;
	public Image saoIamge;

	/// <summary>
	/// The star appears at these local positions in order, one after another.
	/// </summary>
	Vector3[] StarPos = new Vector3[]{new Vector3(-97,-42,0),new Vector3(-58,50,0),new Vector3(40,-15,0)};


	// Use this for initialization
	void Start ()
	{
		FPanelHelper.ButtEnlargeAnim(butt.gameObject,new Vector3(0.95f,0.95f,0.95f),0.07f);
		butt.onClick += delegate (GameObject go) {
				Destroy(gameObject);
		};
		Anim();
	}

	void Anim ()
	{
		// Resets the starting state: the diamond is hidden at zero scale and the sweep sits at x
		// -340.
		diamImage.transform.localScale = Vector3.zero;
		saoIamge.transform.localPosition = new Vector3(-340,0);

		diamImage.transform.DOScale(Vector3.one,0.5f).OnComplete(delegate () {
			SoundsManager.PolishCardSound();
			StarAnim();
			// After delays of 5 and then 30 passed to FrameDelayCall, the sweep runs from x -340
			// to 340 in 0.5 seconds, snaps back, and runs again.
			FrameDelayCall.Add(delegate {
				saoIamge.transform.DOLocalMoveX(340,0.5f).OnComplete(delegate () {
					saoIamge.transform.localPosition = new Vector3(-340,0);
					FrameDelayCall.Add(delegate {
						saoIamge.transform.DOLocalMoveX(340,0.5f).OnComplete(delegate () {
							// The close button appears only after the second sweep ends.
							butt.transform.gameObject.SetActive(true);
						});
					},30);
				});
			},5);

		});
	}

	void StarAnim ()
	{
		star.enabled = true;
		star.transform.localScale = Vector3.zero;
		star.transform.localPosition = StarPos[0];
		// At each position the star grows to 1.2 in 0.5 seconds and shrinks to zero in 0.5
		// seconds, then moves on. It ends hidden at StarPos[2].
		star.transform.DOScale(new Vector3(1.2f,1.2f,1.2f),0.5f).OnComplete(delegate () {
			star.transform.DOScale(Vector3.zero,0.5f).OnComplete(delegate {

				star.transform.localPosition = StarPos[1];
				FrameDelayCall.Add(delegate {
					star.transform.DOScale(new Vector3(1.2f,1.2f,1.2f),0.5f).OnComplete(delegate {
						star.transform.DOScale(Vector3.zero,0.5f).OnComplete(delegate {
							star.transform.localPosition = StarPos[2];

							FrameDelayCall.Add(delegate {
								star.transform.DOScale(new Vector3(1.2f,1.2f,1.2f),0.5f).OnComplete(delegate {
									star.transform.DOScale(Vector3.zero,0.5f);
								});
							},5);

						});
					});
				},5);
			});
		});
	}
}
