/*
 * Keeps a head piece and a tail piece on either side of a centre piece and shifts the parent to
 * keep the group centred. Rest positions are captured once in Awake, and each Update derives new
 * positions from them, so nothing drifts from frame to frame.
 */
using UnityEngine;

public class FPanelTextDr : MonoBehaviour {
	public GameObject Center;
		
		public GameObject Head;
		
		public GameObject ParentObj;
		
		public GameObject Tail;
		
		private float CenterX;
		
		private float CenterY;
		
		private float CenterZ;
		
		private float HeadX;
		
		private float HeadY;
		
		private float HeadZ;
		
		private float TailX;
		
		private float TailY;
		
		private float TailZ;
		
		private void Awake()
{
	this.HeadX = this.Head.transform.localPosition.x;
	this.HeadY = this.Head.transform.localPosition.y;
	this.HeadZ = this.Head.transform.localPosition.z;
	this.TailX = this.Tail.transform.localPosition.x;
	this.TailY = this.Tail.transform.localPosition.y;
	this.TailZ = this.Tail.transform.localPosition.z;
	this.CenterX = this.Center.transform.localPosition.x;
	this.CenterY = this.Center.transform.localPosition.y;
	this.CenterZ = this.Center.transform.localPosition.z;
		}
		
		private void Update()
{
	float headWidth = this.Head.transform.localScale.x;
	float centerWidth = this.Center.transform.localScale.x;
	float tailWidth = this.Tail.transform.localScale.x;
	// Each end piece moves out from its rest x by half its own x-scale, half the centre's x-scale
	// and a 10-unit gap. For example, HeadX 0, head scale 20 and centre scale 100 give 0 - 10 - 50
	// - 10 = -70.
	float headPos = this.HeadX - headWidth / 2f - centerWidth / 2f - 10f;
	float tailPos = this.TailX + tailWidth / 2f + centerWidth / 2f + 10f;
	this.Head.transform.localPosition = new Vector3(headPos, this.HeadY, this.HeadZ);
	this.Tail.transform.localPosition = new Vector3(tailPos, this.TailY, this.TailZ);
	float middle = headPos + (tailPos - headPos) / 2f;
	float offset = this.CenterX * 2f - middle;
	// The parent moves to twice (2·CenterX − the head–tail midpoint). For example, CenterX 0 with
	// the head at -70 and the tail at 70 gives midpoint 0 and no shift.
	this.ParentObj.transform.localPosition = new Vector3(offset * 2f, this.ParentObj.transform.localPosition.y, this.ParentObj.transform.localPosition.z);
		}
	}
