/*
 * While tnt is set, each frame destroys every collider within radius 1 of tnt and spawns an
 * explosion at each one's position with this object's rotation.
 */
using UnityEngine;

public class TestBoom : MonoBehaviour {

    [SerializeField] private Transform explosion;
    [SerializeField] private Transform tnt;
    private Collider[] collidedObj;

    private Transform trigObj;

    void Boom()
    {
        collidedObj = Physics.OverlapSphere(tnt.transform.position, 1);
        foreach (Collider obj in collidedObj)
        {
            GameObject.Instantiate(explosion, obj.transform.position, transform.rotation);
            GameObject.Destroy(obj.gameObject);
        }
            
    }
    // Use this for initialization
	void Start () {
	  
	}
	
	// Update is called once per frame
	void Update () {
        if (tnt != null)
        {
            Boom();
        }
	}
}
