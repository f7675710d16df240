/*
 * Shows the hall's player bar. Awake binds golds, stones and nickname of HallInfo.instance.player
 * one-way to the setters, which format the numbers with commas. turnTableClick clones
 * TurnTablePrefab under Canvas, sized to the UGUI_RootHelper root. It registers the clone in
 * HallSceneManager's dialoglst, inactive, and lets SelectDialog decide when to show it. chipAnim
 * floats a label up from the chip count.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cyrador.Game;
using obtarix.framework.data.binding;

/// <summary>
/// 大厅顶部玩家信息：昵称、筹码、宝石，转盘按钮；筹码变化时飘字。
/// </summary>
public class HallPlayerInfoManger : MonoBehaviour
{
	public static HallPlayerInfoManger intance = null;

	public Text nickname;
	public Text golds;
	public Text stones;
	public UUIEventListener turnTableButt;

	public long SetGolds
	{
		// For example, 1234567 is shown as "1,234,567".
		set { golds.text = NumberUtil.formatAddDou(value.ToString()); }
	}

	public long SetStones
	{
		set { stones.text = NumberUtil.formatAddDou(value.ToString()); }
	}

	public string SetNickname
	{
		set { nickname.text = value; }
	}

	void Awake()
	{
		intance = this;
		Binding.bind(HallInfo.instance.player, this, DataUtil.Hash("golds", "SetGolds", "stones", "SetStones", "nickname", "SetNickname"), BindingMode.ONE_WAY);
	}

	void Start()
	{
		turnTableButt.onClick += turnTableClick;
	}

	/// <summary>
	/// 打开转盘；它排在大厅弹框队列的首位，关闭时(TurnTable.Close)出队。
	/// </summary>
	public void turnTableClick(GameObject obj)
	{
		SoundsManager.Tap();
		// A turntable entry already in dialoglst makes a second click do nothing. Without this
		// check, Add would throw on the duplicate key.
		if (HallSceneManager.intance.dialoglst.ContainsKey(HallSceneManager.HallDialog.turnTable))
			return;
		GameObject panel = FPanelHelper.CloneObj(GameObject.Find("Canvas").transform, "TurnTablePrefab");
		panel.GetComponent<RectTransform>().sizeDelta = new Vector2(UGUI_RootHelper.intance.mRootWidth, UGUI_RootHelper.intance.mRootHight);
		panel.GetComponent<TurnTable>();
		HallSceneManager.intance.dialoglst.Add(HallSceneManager.HallDialog.turnTable, panel);
		// It is left inactive here so the dialog queue can show it in turn.
		panel.SetActive(false);
		HallSceneManager.intance.SelectDialog();
	}

	/// <summary>
	/// 筹码旁飘出 "+N"/"-N"，上升淡出后销毁。
	/// </summary>
	public void chipAnim(string text)
	{
		// Any "-" in the text picks the minus prefab, as in "-500". Otherwise the add prefab is
		// used.
		GameObject anim = FPanelHelper.CloneObj(golds.transform.parent, text.Contains("-") ? "JianNumTextAnim" : "AddNumTextAnim");
		anim.GetComponent<Text>().text = text;
		anim.transform.localPosition = golds.transform.localPosition;
		UGUI_TweenAlpha.Begin(anim, 0.5f, 1f, 0f);
		// The label's alpha goes from 0 to 1 over 0.5 s while it rises 40 units over 0.8 s. The
		// null check uses Unity's test, so an object already destroyed is skipped.
		anim.transform.DOLocalMoveY(golds.transform.localPosition.y + 40, 0.8f).OnComplete(() =>
		{
			if (anim != null)
				Destroy(anim);
		});
	}
}
