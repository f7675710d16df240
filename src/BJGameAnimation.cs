using UnityEngine;
using Game;

/// <summary>
/// Holds no members.
/// </summary>
public class BJGameAnimation : MonoBehaviour
{
}
