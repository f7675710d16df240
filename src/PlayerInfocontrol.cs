/*
 * Holds the exp value and shows it in expText; Awake publishes this instance in the static field.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩家信息栏的经验显示；升级或得经验时由 BJGameSelfManager.UpgradeExp 写入 setexps。
/// </summary>
public class PlayerInfocontrol : MonoBehaviour
{
    public static PlayerInfocontrol intances = null;

    public Text expText;

    int exps;

    void Awake()
    {
        intances = this;
    }

    public int setexps
    {
        set
        {
            exps = value;
            // Shown as a plain integer, without comma grouping.
            expText.text = exps.ToString();
        }
    }
}
