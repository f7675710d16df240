/*
 * Component with two serialized integer fields, index and xa (default 1), plus a click handler.
 */
using UnityEngine;

public class xxxxx : MonoBehaviour {
    public int index;

    public int xa = 1;

    void OnClick()
    {
       
    }
}
