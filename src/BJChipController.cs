/*
 * Keeps one seat's index and self flag, given through initPos, and on each bet instantiates the
 * BJGameChipIcon prefab from Resources and parents it under parentPanel.
 */
using UnityEngine;
using System.Collections;

public class BJChipController : MonoBehaviour
{
    [SerializeField]
    private GameObject parentPanel;
    private bool isSelf;
    private ArrayList chipsList = new ArrayList();
    /// <summary>
    /// Starts at -1, so no seat is set until initPos runs.
    /// </summary>
    private int seatPos = -1;

    private long totalGold = -1;

    public void initPos(int inSeatPos, bool inIsSelf)
    {
        this.seatPos = inSeatPos;
        this.isSelf = inIsSelf;
    }

    public void bet(string betString)
    {
        GameObject chipObj = (GameObject)GameObject.Instantiate(Resources.Load("BJGameChipIcon", typeof(GameObject)));

        Vector3 targetVec = BJGameConfigs.getSeatPos(seatPos);
        Vector3 desVec = BJGameConfigs.getBetPos(seatPos);

        chipObj.transform.parent = parentPanel.transform;
    }
}
