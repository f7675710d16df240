/*
 * A component that only exposes one UILabel field, palceslabel, with no behavior.
 */
using UnityEngine;

public class HallBastTopName : MonoBehaviour {
	public UILabel palceslabel;
}
