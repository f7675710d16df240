/*
 * Shrinks the bar by one unit per OnGUI call, starting at 400 and jumping from 212 back to 300.
 */
using UnityEngine;

public class FPProDr : MonoBehaviour {
	public GameObject proBar;
		
		private float ScalX = 400f;
		
		private void OnGUI()
{
	this.ScalX -= 1f;
	this.proBar.GetComponent<RectTransform>().sizeDelta = new UnityEngine.Vector2(this.ScalX, 3f);
	if (this.ScalX == 212f) {
		this.ScalX = 300f;
	}
		}
	}
