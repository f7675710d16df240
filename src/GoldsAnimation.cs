/*
 * Flies this object from its parent's origin to TargetObject's local position along a cubic Bézier
 * curve, spinning it on Y, then destroys it. Only the first control point is random per flight.
 * The second comes from posX2/posY2, and the target position is read once at launch.
 */
using UnityEngine;

public class GoldsAnimation : MonoBehaviour {

    public GameObject TargetObject;

  
    public float posY2;
    public float posX2;

	// Use this for initialization
	void Start () {
	
	}

    public  void FlyGolds()
    {
        float posY0 = 0f;
        float posX0 =0f;
        // The int overloads of Random.Range exclude the maximum, so the first control point lies
        // in Y 300–749 and X -300–399.
        float posY = Random.Range(300,750);
        float posX = Random.Range(-300, 400);


        float PosY_end = TargetObject.transform.localPosition.y;
        float PosX_end = TargetObject.transform.localPosition.x;


        float time = Random.Range(1.5f, 2f);


        float roat = 0;
        // The spin step is an integer from 3 to 6 degrees added on every tween callback, so the
        // total rotation depends on how many frames the 1.5–2 s flight takes.
        float offsetRoat = Random.Range(3, 7);
        TweenFunc.Begin(gameObject, time, delegate(float factor, bool isFinished)
            {
                roat += offsetRoat;
                transform.localRotation = Quaternion.Euler(0, roat, 0);
                // This is B(t) = P0(1-t)^3 + 3·P1·t(1-t)^2 + 3·P2·t^2(1-t) + P3·t^3. With P0 = 0,
                // factor 0 gives 0, and factor 1 gives exactly the target coordinate.
                float posY_temp2 = posY0 * Mathf.Pow(1f - factor, 3) + 3 * posY * factor * Mathf.Pow(1 - factor, 2) + 3 * posY2 * Mathf.Pow(factor, 2) * (1 - factor) + PosY_end * Mathf.Pow(factor, 3);
                float posX_temp2 = posX0 * Mathf.Pow(1f - factor, 3) + 3 * posX * factor * Mathf.Pow(1 - factor, 2) + 3 * posX2 * Mathf.Pow(factor, 2) * (1 - factor) + PosX_end * Mathf.Pow(factor, 3);
                transform.localPosition = new Vector3(posX_temp2, posY_temp2, -20);
                if(isFinished)
                {
                    // The object is destroyed 0.1 s after the tween reports it has finished.
                    Destroy(gameObject,0.1f);
                }
                       

            });
    }
}
