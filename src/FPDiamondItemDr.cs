/*
 * Fills and drives one row of an item list, either a shop row through ShowDiamondItem or an
 * owned-item row through ShowMyDiamondItem, choosing labels, icons and layout by the item's Pid
 * string. Rows open and close their details by moving sibling rows found by name under the same
 * parent, and keep their open state in isCloseInformation. Button presses go through
 * OnReceiveDiamondHandler to one of three HTTP requests, each sent with a numeric tag.
 * requestSuccessed routes each reply by that tag to a parser that, on success, reloads user info
 * and the owned list through FPPropManager. diamondInfo must be set by one of the Show methods
 * before the handler or any request runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Cyrador.Game;
using UnityEngine;

/// <summary>
/// Implements BGIRequestResult so that BGHttpRequest, given this object as its callback, can report
/// replies to requestSuccessed with the tag the request was sent with.
/// </summary>
public class FPDiamondItemDr : MonoBehaviour, BGIRequestResult
{
	/// <summary>
	/// The values 1, 2 and 3 equal the literal tags passed to BGHttpRequest.newRequest by
	/// ReceiveDiamondReq, BuyDiamondReq and ActiveDiamondReq and matched in requestSuccessed.
	/// </summary>
	private const int receiveDiamondTag = 1;

	private const int receiveDiamondTag1 = 2;

	private const int activeDiamondTag = 3;

	/// <summary>
	/// The inspector value is replaced in MoveShop by the ShopPrefab child found under the scene
	/// object named Panel.
	/// </summary>
	public GameObject ShopPrefab;

	public UIButton receiveBtn;

	public UILabel diamondName;

	public UILabel deadDay;

	public UILabel dailyChips;

	public UILabel deadDayKey;

	public UILabel dailyChipsKey;

	public UIFilledSprite diamondIcon;

	public BoxCollider DiamondCardButton;

	/// <summary>
	/// Only shop rows set this sprite; SetDiamondProperty skips it when called from
	/// ShowMyDiamondItem.
	/// </summary>
	public UISprite diamondBigIcon;

	public UILabel content01;

	public UILabel content02;

	/// <summary>
	/// Details panel of a shop row; it is visible exactly when isCloseInformation is false, as set
	/// by ShowDiamondItem and ChangeDiamondItem.
	/// </summary>
	public GameObject information;

	/// <summary>
	/// ChangeDiamondItem turns this to -90 degrees around z when the row's details open.
	/// </summary>
	public Transform direction;

	/// <summary>
	/// Set by ShowDiamondItem or ShowMyDiamondItem; SetDiamondProperty, the button handler and the
	/// request builders all read it.
	/// </summary>
	private FPPropInfo diamondInfo;

	/// <summary>
	/// True means the details are collapsed; each row starts collapsed, and ChangeList or
	/// myChangList flips it on every click.
	/// </summary>
	private bool isCloseInformation = true;

	/// <summary>
	/// Tracks the button background rotation for Pid "30" in OnReceiveDiamondHandler: true means
	/// the next press turns it to -90 degrees, false means it turns back to 0.
	/// </summary>
	private bool isonclick = true;

	/// <summary>
	/// Created in ShowMyDiamondItem only for Pid "30"; myChangList shows and hides it.
	/// </summary>
	public GameObject myinformation;

	/// <summary>
	/// Fills a shop row: buyProp becomes the button caption, the title and both icons come from
	/// SetDiamondProperty, and the description area depends on Pid.
	/// </summary>
	public void ShowDiamondItem(FPPropInfo info, string buyProp)
	{
		receiveBtn.transform.Find("Label").GetComponent<UILabel>().Text = buyProp;
		diamondInfo = info;
		SetDiamondProperty(diamondInfo.Pid, false);
		// Only Pids "18" to "21" get a second description line; "18" uses its own key and the
		// other three share diamond_info_vip.
		switch (diamondInfo.Pid)
		{
		case "18":
			content02.text = Localization.instance.Get("diamond_info_blueCard_vip");
			break;
		case "19":
			content02.text = Localization.instance.Get("diamond_info_vip");
			break;
		case "20":
			content02.text = Localization.instance.Get("diamond_info_vip");
			break;
		case "21":
			content02.text = Localization.instance.Get("diamond_info_vip");
			break;
		}
		// Every Pid other than "7", "8", "31" and "39" gets a text of two formatted parts,
		// FirstBonus then Bonuschips, each passed through NumberUtil.formatLongNumber with 0 as
		// second argument.
		if (diamondInfo.Pid != "7" && diamondInfo.Pid != "8" && diamondInfo.Pid != "31" && diamondInfo.Pid != "39")
		{
			content01.Text = string.Format(Localization.instance.Get("diamond_info_Fristchip"), NumberUtil.formatLongNumber(diamondInfo.FirstBonus, 0)) + string.Format(Localization.instance.Get("diamond_info_chip"), NumberUtil.formatLongNumber(diamondInfo.Bonuschips, 0));
			UnityEngine.Debug.Log("ShowDiamondItem_001");
		}
		else
		{
			UnityEngine.Debug.Log("ShowDiamondItem_002");
			// For the four excluded Pids the chip layout is removed: the second child of Content01
			// and the whole Content02, Content03 and Content04 objects (i runs 2, 3, 4) are
			// destroyed, so these names must exist under Description/Content.
			DestroyObject(information.transform.FindChild("Description").transform.FindChild("Content").transform
				.FindChild("Content01")
				.GetChild(1).gameObject);
			for (int i = 2; i < 5; i++)
			{
				DestroyObject(information.transform.FindChild("Description").transform.FindChild("Content").transform.FindChild("Content0" + i).gameObject);
			}
			// Each of these branches moves content01 to (-44, -25) and shows one LangPack text
			// after a leading newline; the final else is reached only by Pid "7", which gets
			// colorful_expression.
			if (diamondInfo.Pid == "8")
			{
				content01.transform.localPosition = new Vector3(-44f, -25f, 0f);
				content01.Text = "\n" + LangPack.getLang("magic_expression", string.Empty);
			}
			else if (diamondInfo.Pid == "31")
			{
				content01.transform.localPosition = new Vector3(-44f, -25f, 0f);
				content01.Text = "\n" + LangPack.getLang("paoguangcard_expression", string.Empty);
			}
			else if (diamondInfo.Pid == "39")
			{
				content01.transform.localPosition = new Vector3(-44f, -25f, 0f);
				content01.Text = "\n" + LangPack.getLang("dismissCard_expression", string.Empty);
			}
			else
			{
				content01.transform.localPosition = new Vector3(-44f, -25f, 0f);
				content01.Text = "\n" + LangPack.getLang("colorful_expression", string.Empty);
			}
		}
		// isCloseInformation starts true, so a freshly filled row keeps its details hidden until
		// ChangeList opens it.
		information.SetActive(!isCloseInformation);
	}

	/// <summary>
	/// Fills an owned-item row; each Pid branch reuses the deadDay/dailyChips label pairs for
	/// different values, and SetDiamondProperty runs last with isMyDiamond true so diamondBigIcon
	/// is left alone.
	/// </summary>
	public void ShowMyDiamondItem(FPPropInfo info)
	{
		UnityEngine.Debug.Log("showmydiamondItem--->>" + info);
		diamondInfo = info;
		UILabel btnLabel = receiveBtn.transform.Find("Label").GetComponent<UILabel>();
		UISprite btnBackground = receiveBtn.transform.Find("Background").GetComponent<UISprite>();
		BoxCollider btnCollider = receiveBtn.GetComponent<BoxCollider>();
		// For Pid "31" the shown number is Amount parsed as a double and rounded up, e.g. "2.3"
		// shows 3, and the button caption becomes diamond_use_btn.
		if (diamondInfo.Pid.Equals("31"))
		{
			UnityEngine.Debug.Log("---------lol-----wow----31---------" + diamondInfo.Amount);
			deadDay.Text = "[B04100]" + Math.Ceiling(double.Parse(diamondInfo.Amount)) + "[-]";
			dailyChips.Text = "[B04100]" + Localization.instance.Get("polish_day") + "[-]";
			deadDayKey.text = Localization.instance.Get("diamond_mypaoguangnum");
			dailyChipsKey.text = Localization.instance.Get("diamond_mypaoguangday");
			receiveBtn.transform.Find("Label").GetComponent<UILabel>().Text = Localization.instance.Get("diamond_use_btn");
		}
		else if (diamondInfo.Pid.Equals("30"))
		{
			UnityEngine.Debug.Log("---------lol-----wow----30---------");
			// Status "0" disables DiamondCardButton's collider and shows only a days-left line;
			// any other Status hides both value labels and shows a description in dailyChipsKey
			// instead.
			if (diamondInfo.Status == "0")
			{
				DiamondCardButton.enabled = false;
				dailyChips.gameObject.SetActive(false);
				deadDayKey.gameObject.transform.localPosition = new Vector3(-3f, -21f, 0f);
				deadDay.gameObject.transform.localPosition = new Vector3(-3f, -21f, 0f);
				// Days left are (Deadline minus now) / 86400 rounded up, treating both as seconds:
				// 90000 seconds left gives 1.04, shown as 2.
				string dayText = "[B04100]" + Math.Ceiling(((double)Convert.ToInt64(diamondInfo.Deadline) - FPDateUtils.getCurTimestamp()) / 86400.0) + "[-]";
				double days = Math.Ceiling(((double)Convert.ToInt64(diamondInfo.Deadline) - FPDateUtils.getCurTimestamp()) / 86400.0);
				// Zero or negative means the deadline has passed, so the key switches to
				// rewardDiamondProp and the value is blanked.
				if (days > 0.0)
				{
					deadDayKey.text = Localization.instance.Get("diamond_day_length");
					deadDay.Text = dayText;
				}
				else
				{
					deadDayKey.text = Localization.instance.Get("rewardDiamondProp");
					deadDay.Text = string.Empty;
				}
				dailyChipsKey.gameObject.SetActive(false);
			}
			else
			{
				dailyChips.gameObject.SetActive(false);
				deadDay.gameObject.SetActive(false);
				deadDayKey.gameObject.SetActive(false);
				dailyChipsKey.text = Localization.instance.Get("diamond_caizhuangcard_desc");
				dailyChipsKey.gameObject.transform.localPosition = new Vector3(64f, 5f, 0f);
			}
			// For Pid "30" the button background switches to the direction sprite with no caption;
			// OnReceiveDiamondHandler and myChangList later rotate that background.
			btnBackground.spriteName = "direction";
			btnBackground.gameObject.transform.localPosition = new Vector3(16f, -4f, 0f);
			btnBackground.gameObject.transform.localScale = new Vector3(24f, 46f, 0f);
			btnLabel.gameObject.SetActive(false);
			// The MyInformation prefab is loaded from Resources, parented to this row and kept
			// hidden until myChangList opens it; each call creates a new instance.
			myinformation = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("MyInformation"));
			myinformation.transform.parent = gameObject.transform;
			myinformation.gameObject.SetActive(false);
			myinformation.gameObject.transform.localPosition = new Vector3(1f, -109f, 0f);
			myinformation.gameObject.transform.localScale = new Vector3(1f, 1f, 0f);
		}
		else if (diamondInfo.Pid.Equals("7") || diamondInfo.Pid.Equals("8"))
		{
			UnityEngine.Debug.Log("---------lol-----wow----7--------8----" + diamondInfo.Pid);
			// Pids "7" and "8" show only a days-left line computed as for Pid "30", hide the
			// button and set the name label's lineWidth to 322.
			deadDayKey.gameObject.transform.localPosition = new Vector3(-3f, -21f, 0f);
			deadDay.gameObject.transform.localPosition = new Vector3(-3f, -21f, 0f);
			deadDayKey.text = Localization.instance.Get("diamond_day_length");
			deadDay.Text = "[B04100]" + Math.Ceiling(((double)Convert.ToInt64(diamondInfo.Deadline) - FPDateUtils.getCurTimestamp()) / 86400.0) + "[-]";
			dailyChips.gameObject.SetActive(false);
			dailyChipsKey.gameObject.SetActive(false);
			receiveBtn.gameObject.SetActive(false);
			diamondName.lineWidth = 322;
		}
		else if (diamondInfo.Pid.Equals("39"))
		{
			// Pid "39" shows Amount rounded up and copies it into the player's TcardNum through
			// Convert.ToInt32, which needs Amount to be a whole-number string.
			deadDay.Text = "[B04100]" + Math.Ceiling(double.Parse(diamondInfo.Amount)) + "[-]";
			receiveBtn.gameObject.SetActive(false);
			// These labels are disabled as components rather than deactivated, so their
			// GameObjects stay active.
			dailyChips.enabled = false;
			dailyChipsKey.enabled = false;
			deadDayKey.text = Localization.instance.Get("diamond_mypaoguangnum");
			deadDay.transform.parent.transform.localPosition = new Vector3(-15f, 0f, 0f);
			HallInfo.instance.player.TcardNum = Convert.ToInt32(diamondInfo.Amount);
		}
		else
		{
			UnityEngine.Debug.Log("---------lol-----wow----????---------" + diamondInfo.Pid);
			// Every other Pid shows days left and the daily Bonuschips amount, then decides from
			// Usertime whether the claim button is live.
			deadDayKey.text = Localization.instance.Get("diamond_day_length");
			dailyChipsKey.text = Localization.instance.Get("diamond_day_chip");
			deadDay.Text = "[B04100]" + Math.Ceiling(((double)Convert.ToInt64(diamondInfo.Deadline) - FPDateUtils.getCurTimestamp()) / 86400.0) + "[-]";
			dailyChips.Text = "[B04100]" + NumberUtil.formatLongNumber(diamondInfo.Bonuschips, 0) + "[-]";
			receiveBtn.transform.Find("Label").GetComponent<UILabel>().Text = Localization.instance.Get("diamond_receive_btn");
			// The day, and the month counted with its year, of now and of Usertime are compared. If
			// Usertime is in the same month on an earlier day, or in an earlier month, the claim
			// button is enabled.
			// On the same day it shows as already claimed and its collider is off.
			int curDay = FPDateUtils.getTime(FPDateUtils.getCurTimestamp().ToString()).Day;
			int useDay = FPDateUtils.getTime(diamondInfo.Usertime).Day;
			DateTime curTime = FPDateUtils.getTime(FPDateUtils.getCurTimestamp().ToString());
			DateTime useTime = FPDateUtils.getTime(diamondInfo.Usertime);
			// Counting months as Year*12+Month keeps a year change in order: December of year Y
			// gives Y*12+12 and January of Y+1 gives Y*12+13, one greater.
			int curMonth = curTime.Year * 12 + curTime.Month;
			int useMonth = useTime.Year * 12 + useTime.Month;
			// If Usertime falls in a later month than now, neither branch runs and the button
			// keeps the state it already had.
			if (useMonth == curMonth)
			{
				if (curDay - useDay > 0)
				{
					btnLabel.Text = Localization.instance.Get("diamond_receive_btn");
					btnCollider.enabled = true;
					btnBackground.spriteName = "FP_email_btnbg";
					btnLabel.color = Color.white;
				}
				else
				{
					btnLabel.Text = Localization.instance.Get("diamond_receive_success_button_name");
					btnCollider.enabled = false;
					btnBackground.spriteName = "FP_email_btnbg2";
					btnLabel.color = Color.gray;
				}
			}
			else if (curMonth > useMonth)
			{
				btnLabel.Text = Localization.instance.Get("diamond_receive_btn");
				btnCollider.enabled = true;
				btnBackground.spriteName = "FP_email_btnbg";
				btnLabel.color = Color.white;
			}
		}
		// Runs after the branches, and it overwrites diamondName and diamondIcon for every Pid.
		SetDiamondProperty(diamondInfo.Pid, true);
	}

	/// <summary>
	/// Collapses all eight shop rows: Diamond_1 to Diamond_8 are placed 76 apart from y 0 down to
	/// -532, each with its details hidden.
	/// </summary>
	private void RestDiamondState(Transform trans, Vector3 pos)
	{
		ChangeDiamondItem(trans, "Diamond_1", pos, 0f, true);
		ChangeDiamondItem(trans, "Diamond_2", pos, -76f, true);
		ChangeDiamondItem(trans, "Diamond_3", pos, -152f, true);
		ChangeDiamondItem(trans, "Diamond_4", pos, -228f, true);
		ChangeDiamondItem(trans, "Diamond_5", pos, -304f, true);
		ChangeDiamondItem(trans, "Diamond_6", pos, -380f, true);
		ChangeDiamondItem(trans, "Diamond_7", pos, -456f, true);
		ChangeDiamondItem(trans, "Diamond_8", pos, -532f, true);
	}

	/// <summary>
	/// Moves a sibling row to the given y only; unlike ChangeDiamondItem it leaves that row's
	/// details panel, arrow and isCloseInformation as they are.
	/// </summary>
	private void ChangeDiamondItem1(Transform trans, string gameobjectName, Vector3 pos, float posY, bool isShowInformation)
	{
		// Rows are looked up by name among this row's siblings; a name that is not found is
		// skipped.
		if (base.transform.parent.Find(gameobjectName) != null)
		{
			trans = base.transform.parent.Find(gameobjectName);
			pos = trans.localPosition;
			pos.y = posY;
			trans.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// Positions a sibling row and sets its open state: isShowInformation true hides its details
	/// and resets its arrow, false shows the details and turns the arrow to -90 degrees. The
	/// sibling must carry an FPDiamondItemDr.
	/// </summary>
	private void ChangeDiamondItem(Transform trans, string gameobjectName, Vector3 pos, float posY, bool isShowInformation)
	{
		if (base.transform.parent.Find(gameobjectName) != null)
		{
			trans = base.transform.parent.Find(gameobjectName);
			pos = trans.localPosition;
			pos.y = posY;
			trans.transform.localPosition = pos;
			FPDiamondItemDr item = trans.GetComponent<FPDiamondItemDr>();
			item.information.SetActive(!isShowInformation);
			item.direction.localRotation = (isShowInformation ? new Quaternion(0f, 0f, 0f, 0f) : Quaternion.Euler(new Vector3(0f, 0f, -90f)));
			// Storing the flag on the sibling makes that row's next click in ChangeList toggle
			// from this state.
			item.isCloseInformation = isShowInformation;
		}
	}

	/// <summary>
	/// Opens or closes an owned-item row; it acts only when this object is named
	/// FP_MyDiamondItemPrefab(Clone), and the flag flips before the branch, so false here means the
	/// row is opening.
	/// </summary>
	private void myChangList()
	{
		UnityEngine.Debug.Log("-----lol-----wow----click----" + base.gameObject.name);
		isCloseInformation = !isCloseInformation;
		Vector3 pos = Vector3.one;
		Transform trans = null;
		UnityEngine.Debug.Log("sd~~~~~~~~~~~~412412412412412424      " + FPPropManager.Instance.myDiamondList.Count);
		switch (base.gameObject.name)
		{
		case "FP_MyDiamondItemPrefab(Clone)":
			if (!isCloseInformation)
			{
				// Shows the MyInformation panel made in ShowMyDiamondItem and turns the button
				// background to -90 degrees over 0.3 seconds.
				myinformation.gameObject.SetActive(true);
				isCloseInformation = false;
				TweenRotation.Begin(receiveBtn.transform.Find("Background").GetComponent<UISprite>().gameObject, 0.3f, Quaternion.Euler(new Vector3(0f, 0f, -90f)));
				// With a single owned item only this row itself is moved.
				if (FPPropManager.Instance.myDiamondList.Count == 1)
				{
					ChangeDiamondItem1(trans, "FP_MyDiamondItemPrefab(Clone)", pos, 0f, false);
				}
				else
				{
					ChangeDiamondItem1(trans, "FP_MyDiamondItemPrefab(Clone)", pos, 0f, false);
					// Open layout puts sibling MyDiamond_i at y = -204 - 76*i, e.g. MyDiamond_1 at
					// -280; the closed layout below uses -76*i, e.g. -76.
					for (int i = 0; i < FPPropManager.Instance.myDiamondList.Count; i++)
					{
						ChangeDiamondItem1(trans, "MyDiamond_" + i, pos, -204f - 76f * i, true);
					}
				}
			}
			else
			{
				isCloseInformation = true;
				if (FPPropManager.Instance.myDiamondList.Count == 1)
				{
					ChangeDiamondItem1(trans, "FP_MyDiamondItemPrefab(Clone)", pos, 0f, true);
				}
				else
				{
					ChangeDiamondItem1(trans, "FP_MyDiamondItemPrefab(Clone)", pos, 0f, true);
					for (int j = 0; j < FPPropManager.Instance.myDiamondList.Count; j++)
					{
						ChangeDiamondItem1(trans, "MyDiamond_" + j, pos, 0f - 76f * j, true);
					}
				}
				// Closing hides the panel and turns the background back to 0 degrees.
				myinformation.gameObject.SetActive(false);
				TweenRotation.Begin(receiveBtn.transform.Find("Background").GetComponent<UISprite>().gameObject, 0.3f, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
			}
			break;
		}
	}

	/// <summary>
	/// Places owned rows MyDiamond_1 to MyDiamond_6 76 apart from -76 with details hidden, then
	/// sets repositionNow on the parent's UIGrid, which must exist.
	/// </summary>
	private void MyRestDiamondState(Transform trans, Vector3 pos)
	{
		ChangeDiamondItem(trans, "MyDiamond_1", pos, -76f, true);
		ChangeDiamondItem(trans, "MyDiamond_2", pos, -152f, true);
		ChangeDiamondItem(trans, "MyDiamond_3", pos, -228f, true);
		ChangeDiamondItem(trans, "MyDiamond_4", pos, -304f, true);
		ChangeDiamondItem(trans, "MyDiamond_5", pos, -380f, true);
		ChangeDiamondItem(trans, "MyDiamond_6", pos, -456f, true);
		base.transform.parent.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Handles a click on shop row Diamond_1 to Diamond_8: the flag flips first; opening keeps the
	/// clicked row and those above at their 76-step places and pushes the rows below further down,
	/// while closing restores the plain layout through RestDiamondState.
	/// </summary>
	private void ChangeList()
	{
		isCloseInformation = !isCloseInformation;
		Vector3 pos = Vector3.one;
		Transform trans = null;
		switch (base.gameObject.name)
		{
		case "Diamond_1":
			if (!isCloseInformation)
			{
				// Example: opening Diamond_1 puts Diamond_2 at -260 instead of -76, 184 lower.
				ChangeDiamondItem(trans, "Diamond_1", pos, 0f, false);
				ChangeDiamondItem(trans, "Diamond_2", pos, -260f, true);
				ChangeDiamondItem(trans, "Diamond_3", pos, -336f, true);
				ChangeDiamondItem(trans, "Diamond_4", pos, -412f, true);
				ChangeDiamondItem(trans, "Diamond_5", pos, -484f, true);
				ChangeDiamondItem(trans, "Diamond_6", pos, -560f, true);
				ChangeDiamondItem(trans, "Diamond_7", pos, -636f, true);
				ChangeDiamondItem(trans, "Diamond_8", pos, -712f, true);
			}
			else
			{
				RestDiamondState(trans, pos);
			}
			break;
		case "Diamond_2":
			// Each case shifts the pattern by one row: here Diamond_2 keeps -76 and shows its
			// details, while Diamond_3 drops from -152 to -336.
			if (!isCloseInformation)
			{
				ChangeDiamondItem(trans, "Diamond_1", pos, 0f, true);
				ChangeDiamondItem(trans, "Diamond_2", pos, -76f, false);
				ChangeDiamondItem(trans, "Diamond_3", pos, -336f, true);
				ChangeDiamondItem(trans, "Diamond_4", pos, -412f, true);
				ChangeDiamondItem(trans, "Diamond_5", pos, -484f, true);
				ChangeDiamondItem(trans, "Diamond_6", pos, -560f, true);
				ChangeDiamondItem(trans, "Diamond_7", pos, -636f, true);
				ChangeDiamondItem(trans, "Diamond_8", pos, -712f, true);
			}
			else
			{
				RestDiamondState(trans, pos);
			}
			break;
		case "Diamond_3":
			if (!isCloseInformation)
			{
				ChangeDiamondItem(trans, "Diamond_1", pos, 0f, true);
				ChangeDiamondItem(trans, "Diamond_2", pos, -76f, true);
				ChangeDiamondItem(trans, "Diamond_3", pos, -152f, false);
				ChangeDiamondItem(trans, "Diamond_4", pos, -412f, true);
				ChangeDiamondItem(trans, "Diamond_5", pos, -484f, true);
				ChangeDiamondItem(trans, "Diamond_6", pos, -560f, true);
				ChangeDiamondItem(trans, "Diamond_7", pos, -636f, true);
				ChangeDiamondItem(trans, "Diamond_8", pos, -712f, true);
			}
			else
			{
				RestDiamondState(trans, pos);
			}
			break;
		case "Diamond_4":
			if (!isCloseInformation)
			{
				ChangeDiamondItem(trans, "Diamond_1", pos, 0f, true);
				ChangeDiamondItem(trans, "Diamond_2", pos, -76f, true);
				ChangeDiamondItem(trans, "Diamond_3", pos, -152f, true);
				ChangeDiamondItem(trans, "Diamond_4", pos, -228f, false);
				ChangeDiamondItem(trans, "Diamond_5", pos, -484f, true);
				ChangeDiamondItem(trans, "Diamond_6", pos, -560f, true);
				ChangeDiamondItem(trans, "Diamond_7", pos, -636f, true);
				ChangeDiamondItem(trans, "Diamond_8", pos, -712f, true);
			}
			else
			{
				RestDiamondState(trans, pos);
			}
			break;
		case "Diamond_5":
			if (!isCloseInformation)
			{
				ChangeDiamondItem(trans, "Diamond_1", pos, 0f, true);
				ChangeDiamondItem(trans, "Diamond_2", pos, -76f, true);
				ChangeDiamondItem(trans, "Diamond_3", pos, -152f, true);
				ChangeDiamondItem(trans, "Diamond_4", pos, -228f, true);
				ChangeDiamondItem(trans, "Diamond_5", pos, -304f, false);
				ChangeDiamondItem(trans, "Diamond_6", pos, -560f, true);
				ChangeDiamondItem(trans, "Diamond_7", pos, -636f, true);
				ChangeDiamondItem(trans, "Diamond_8", pos, -712f, true);
			}
			else
			{
				RestDiamondState(trans, pos);
			}
			break;
		case "Diamond_6":
			if (!isCloseInformation)
			{
				ChangeDiamondItem(trans, "Diamond_1", pos, 0f, true);
				ChangeDiamondItem(trans, "Diamond_2", pos, -76f, true);
				ChangeDiamondItem(trans, "Diamond_3", pos, -152f, true);
				ChangeDiamondItem(trans, "Diamond_4", pos, -228f, true);
				ChangeDiamondItem(trans, "Diamond_5", pos, -304f, true);
				ChangeDiamondItem(trans, "Diamond_6", pos, -380f, false);
				ChangeDiamondItem(trans, "Diamond_7", pos, -636f, true);
				ChangeDiamondItem(trans, "Diamond_8", pos, -712f, true);
			}
			else
			{
				RestDiamondState(trans, pos);
			}
			break;
		case "Diamond_7":
			if (!isCloseInformation)
			{
				ChangeDiamondItem(trans, "Diamond_1", pos, 0f, true);
				ChangeDiamondItem(trans, "Diamond_2", pos, -76f, true);
				ChangeDiamondItem(trans, "Diamond_3", pos, -152f, true);
				ChangeDiamondItem(trans, "Diamond_4", pos, -228f, true);
				ChangeDiamondItem(trans, "Diamond_5", pos, -304f, true);
				ChangeDiamondItem(trans, "Diamond_6", pos, -380f, true);
				ChangeDiamondItem(trans, "Diamond_7", pos, -456f, false);
				ChangeDiamondItem(trans, "Diamond_8", pos, -712f, true);
			}
			else
			{
				RestDiamondState(trans, pos);
			}
			break;
		case "Diamond_8":
			if (!isCloseInformation)
			{
				ChangeDiamondItem(trans, "Diamond_1", pos, 0f, true);
				ChangeDiamondItem(trans, "Diamond_2", pos, -76f, true);
				ChangeDiamondItem(trans, "Diamond_3", pos, -152f, true);
				ChangeDiamondItem(trans, "Diamond_4", pos, -228f, true);
				ChangeDiamondItem(trans, "Diamond_5", pos, -304f, true);
				ChangeDiamondItem(trans, "Diamond_6", pos, -380f, true);
				ChangeDiamondItem(trans, "Diamond_7", pos, -456f, true);
				ChangeDiamondItem(trans, "Diamond_8", pos, -532f, false);
			}
			else
			{
				RestDiamondState(trans, pos);
			}
			break;
		}
	}

	/// <summary>
	/// Picks the title key and icon suffix from diamondInfo.Pid, not from the pid argument, so
	/// diamondInfo must be set first. "18" gives diamond_icon_1, "8" gives suffix 6 and "7" gives
	/// 5; an unlisted Pid leaves the title empty and the icon name as bare diamond_icon_.
	/// </summary>
	private void SetDiamondProperty(string pid, bool isMyDiamond)
	{
		string title = string.Empty;
		string iconName = "diamond_icon_";
		switch (diamondInfo.Pid)
		{
		case "18":
			title = Localization.instance.Get("diamond_blue_name");
			iconName += "1";
			break;
		case "19":
			title = Localization.instance.Get("diamond_green_name");
			iconName += "2";
			break;
		case "20":
			title = Localization.instance.Get("diamond_orange_name");
			iconName += "3";
			break;
		case "21":
			title = Localization.instance.Get("diamond_purple_name");
			iconName += "4";
			break;
		case "8":
			title = Localization.instance.Get("diamond_expression1_name");
			iconName += "6";
			break;
		case "7":
			title = Localization.instance.Get("diamond_expression2_name");
			iconName += "5";
			break;
		case "31":
			title = Localization.instance.Get("diamond_paoguancard_name");
			iconName += "7";
			break;
		case "30":
			title = Localization.instance.Get("diamond_caizhuangcard_name");
			iconName += "8";
			break;
		case "39":
			title = Localization.instance.Get("dismissCard_name");
			iconName += "9";
			break;
		}
		diamondName.Text = title;
		diamondIcon.spriteName = iconName;
		if (!isMyDiamond)
		{
			diamondBigIcon.spriteName = iconName;
		}
	}

	/// <summary>
	/// Button handler with three paths by Pid: "31" sends the activation request only if the owned
	/// list holds a Pid "30" item, "30" toggles the button background rotation, and any other Pid
	/// sends the claim request.
	/// </summary>
	private void OnReceiveDiamondHandler()
	{
		Hashtable ownedPids = new Hashtable();
		if (diamondInfo.Pid == "31")
		{
			UnityEngine.Debug.Log("FPPropManager.Instance.myDiamondList.Count---->" + FPPropManager.Instance.myDiamondList.Count);
			// The loop stops at the first Pid "30" entry, so at most one activation request goes
			// out; ownedPids collects only the Pids seen up to that point and is only logged.
			for (int i = 0; i < FPPropManager.Instance.myDiamondList.Count; i++)
			{
				UnityEngine.Debug.Log("ddllldldl----->" + FPPropManager.Instance.myDiamondList[i].Pid);
				if (!ownedPids.ContainsKey(FPPropManager.Instance.myDiamondList[i].Pid))
				{
					ownedPids.Add(FPPropManager.Instance.myDiamondList[i].Pid, string.Empty);
				}
				if (FPPropManager.Instance.myDiamondList[i].Pid == "30")
				{
					ActiveDiamondReq();
					break;
				}
			}
			UnityEngine.Debug.Log("---------lol-----------wow-------------" + MiniJsonExtensions.toJson(ownedPids));
			UnityEngine.Debug.Log("-----log______woshi paoguanka");
		}
		else if (diamondInfo.Pid == "30")
		{
			UnityEngine.Debug.Log("-------log------30");
			if (isonclick)
			{
				TweenRotation.Begin(receiveBtn.transform.Find("Background").GetComponent<UISprite>().gameObject, 0.3f, Quaternion.Euler(new Vector3(0f, 0f, -90f)));
				isonclick = false;
			}
			else
			{
				isonclick = true;
				TweenRotation.Begin(receiveBtn.transform.Find("Background").GetComponent<UISprite>().gameObject, 0.3f, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
			}
		}
		else
		{
			ReceiveDiamondReq();
		}
	}

	/// <summary>
	/// Sends the activation request with tag 3, whose reply goes to AnalyzeActiveDiamondData; it
	/// carries only the session key and no item ids.
	/// </summary>
	private void ActiveDiamondReq()
	{
		if (diamondInfo != null)
		{
			string str = Configs.HttpServerUrl + "/main/purpose.php?ac=activeCard";
			UnityEngine.Debug.Log("ReceiveDiamondReq=" + str);
			BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, str + "&sk=" + UserData.sessionKey, 3);
			// This reload is called as soon as newRequest returns, apart from the reload done
			// after a successful reply.
			Global.reloadUserInfo();
		}
	}

	/// <summary>
	/// Sends the claim request with tag 1, naming the item by its Upid and Pid plus the session
	/// key; the reply goes to AnalyzeReceiveDiamondData.
	/// </summary>
	private void ReceiveDiamondReq()
	{
		if (diamondInfo != null)
		{
			string str = Configs.HttpServerUrl + "/main/purpose.php?ac=diamond&upid=" + diamondInfo.Upid + "&pid=" + diamondInfo.Pid;
			UnityEngine.Debug.Log("ReceiveDiamondReq=" + str);
			BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, str + "&sk=" + UserData.sessionKey, 1);
		}
	}

	/// <summary>
	/// Sends the purchase request with tag 2, naming the item by Pid only, on a different server
	/// path than the other two; the reply goes to AnalyzeBuyDiamondData.
	/// </summary>
	private void BuyDiamondReq()
	{
		if (diamondInfo != null)
		{
			string str = Configs.HttpServerUrl + "/main/stones_golds.php?ac=diamond&pid=" + diamondInfo.Pid;
			Debug.LogError("BuyDiamondReq=" + str);
			BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.TEXT, str + "&sk=" + UserData.sessionKey, 2);
			Global.reloadUserInfo();
		}
	}

	/// <summary>
	/// A claim succeeds when the JSON field state is "0"; then user info and the owned list are
	/// reloaded and a message shows the bonuschips amount. Empty, non-object or other-state replies
	/// do nothing.
	/// </summary>
	private void AnalyzeReceiveDiamondData(string data)
	{
		UnityEngine.Debug.Log("AnalyzeDiamondData=" + data);
		if (string.IsNullOrEmpty(data))
		{
			return;
		}
		Hashtable result = MiniJSON.jsonDecode(data) as Hashtable;
		if (result != null)
		{
			if ("0".Equals(result["state"].ToString()))
			{
				int bonusChips = Convert.ToInt32(result["bonuschips"]);
				Global.reloadUserInfo();
				FPPropManager.Instance.DiamondListReq1();
				GameIPHONEMessageShowBoard.showBoard(string.Format(Localization.instance.Get("diamond_receive_success"), NumberUtil.formatLongNumber(bonusChips.ToString(), 0)));
			}
		}
	}

	/// <summary>
	/// Activation succeeds on state "1", while the claim reply uses "0"; success refreshes the
	/// owned list, plays the polishing animation and reloads user info.
	/// </summary>
	private void AnalyzeActiveDiamondData(string data)
	{
		UnityEngine.Debug.Log("AnalyzeDiamondData=" + data);
		if (string.IsNullOrEmpty(data))
		{
			return;
		}
		Hashtable result = MiniJSON.jsonDecode(data) as Hashtable;
		if (result != null)
		{
			string state = result["state"].ToString();
			if (state == "1")
			{
				FPPropManager.Instance.DiamondListReq1();
				PolishingCard();
				Global.reloadUserInfo();
			}
		}
	}

	/// <summary>
	/// Plays the polish sound and spawns Polishing_cardPrefab from Resources under the scene object
	/// named Panel at z -100 and unit scale; Panel must exist.
	/// </summary>
	public void PolishingCard()
	{
		SoundsManager.PolishCardSound();
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Polishing_cardPrefab"));
		gameObject.transform.parent = GameObject.Find("Panel").transform;
		gameObject.transform.localPosition = new Vector3(0f, 0f, -100f);
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	/// <summary>
	/// Coroutine that plays the same polish sound after one second.
	/// </summary>
	private IEnumerator delaySound()
	{
		yield return new WaitForSeconds(1f);
		SoundsManager.PolishCardSound();
	}

	/// <summary>
	/// Purchase replies use the field ret: "0" shows buy_success and reloads the list and user
	/// info, "1" calls ChipGetGemTite(1) on the shop's GetGems title, and other values do nothing.
	/// </summary>
	private void AnalyzeBuyDiamondData(string data)
	{
		UnityEngine.Debug.Log("AnalyzeDiamondData=" + data);
		if (string.IsNullOrEmpty(data))
		{
			return;
		}
		Hashtable result = MiniJSON.jsonDecode(data) as Hashtable;
		if (result != null)
		{
			string ret = result["ret"].ToString();
			if ("0".Equals(ret))
			{
				GameIPHONEMessageShowBoard.showBoard(string.Format(LangPack.getLang("buy_success")));
				FPPropManager.Instance.DiamondListReq1();
				Global.reloadUserInfo();
			}
			else if ("1".Equals(ret))
			{
				GameObject.Find("Panel").transform.FindChild("ShopPrefab").transform.FindChild("GetGems")
					.GetComponent<FP_ShopItemTitle>()
					.ChipGetGemTite(1);
			}
		}
	}

	/// <summary>
	/// Opens the shop: finds it under Panel, lowers GamePanel to y -64 when in a game, sends
	/// PropsPrefab back through its PositionTween, then activates the shop and moves it with its
	/// own tween.
	/// </summary>
	public void MoveShop()
	{
		ShopPrefab = GameObject.Find("Panel").transform.FindChild("ShopPrefab").gameObject;
		if (Global.isInGame())
		{
			GameObject.Find("Panel").transform.FindChild("GamePanel").transform.localPosition = new Vector3(0f, -64f, 0f);
		}
		GameObject.Find("Panel").transform.FindChild("PropsPrefab").gameObject
			.GetComponent<PositionTween>()
			.ReturnPosition();
		ShopPrefab.SetActive(true);
		ShopPrefab.GetComponent<PositionTween>().SetPositon();
	}

	/// <summary>
	/// Routes a reply by the tag its request was sent with: 1 claim, 2 purchase, 3 activation;
	/// other tags are ignored.
	/// </summary>
	public void requestSuccessed(string responeStr, int requestTag)
	{
		if (requestTag == 1)
		{
			AnalyzeReceiveDiamondData(responeStr);
		}
		else if (requestTag == 2)
		{
			AnalyzeBuyDiamondData(responeStr);
		}
		else if (requestTag == 3)
		{
			AnalyzeActiveDiamondData(responeStr);
		}
	}

	/// <summary>
	/// Texture replies are ignored.
	/// </summary>
	public void requestSuccessedTexture(Texture texture, int requestTag)
	{
	}

	/// <summary>
	/// A failed request leaves the row unchanged and shows no message.
	/// </summary>
	public void requestFail(int requestTag)
	{
	}
}
