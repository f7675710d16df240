/*
 * Unity component whose Start and Update have empty bodies.
 */
using UnityEngine;

public class EmailChecker : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
