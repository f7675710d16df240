using UnityEngine;

/// <summary>
/// 旧版大厅转盘式选桌(newcoverflow)里的一张桌子，同一物体上挂着 TableShowController。
/// </summary>
public class Desk : MonoBehaviour
{
}
