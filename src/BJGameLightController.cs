/*
 * Points a light image in one of five preset directions chosen by a 1-based index, from 74°
 * through 0° to -74° about z; index 0 turns it off.
 */
using UnityEngine;
using DG.Tweening;

public class BJGameLightController : MonoBehaviour {
    public UnityEngine.UI.Image light;
    private readonly Vector3[] posLightRotate = new Vector3[]{new Vector3(0, 0, 74), new Vector3(0, 0, 42), new Vector3(0, 0, 0), 
                                                              new Vector3(0, 0, -42), new Vector3(0, 0, -74)};

	// Use this for initialization
	void Start () {
        turnOff();
	}

    public void turnOff() 
    {
        light.enabled = false;
    }


    public void turnOn(int dirIndex) 
    {
        light.enabled = true;
        // Indices 1 to 5 map into the array, so 2 gives 42°; any other value turns the light back
        // off.
        if (1 <= dirIndex && dirIndex <= 5)
        {
            this.transform.localRotation = Quaternion.Euler(posLightRotate[dirIndex - 1]);
        }
        else 
        {
            turnOff();
            print("参数错误!");
        }

    }


    public void switchLight(int dirIndex)
    {

        // A dark light snaps straight to the angle, while a lit one rotates there over 0.4 s. An
        // out-of-range index rotates a lit light to 0° and leaves it on.
        if (!light.enabled && dirIndex != 0)
        {
            turnOn(dirIndex);
            return;
        }

        if (dirIndex == 0)
        {
            turnOff();
            return;
        }

        Vector3 to;
        if (1 <= dirIndex && dirIndex <= 5)
        {
            to = posLightRotate[dirIndex - 1];
        }
        else
        {
            to = new Vector3(0, 0, 0);
        }
        this.transform.DORotate(to, 0.4f, RotateMode.Fast);

        
    }


}
