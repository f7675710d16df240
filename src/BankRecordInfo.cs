using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the bank log (the bankRecord prefab), filled by FpBase_bankInfo.
/// </summary>
public class BankRecordInfo : MonoBehaviour
{
	public class bankInfo
	{
		public int bankType;	// 1 存入, 2 取出
		public string chip;
		public string daytime;
		public int flag;		// place in the log, from 1
	}

	public Text flagText;
	public Text typeText;
	public Text chipText;
	public Text timeText;

	public bankInfo bankRecord {
		set {
			flagText.text = value.flag.ToString();
			typeText.text = Localization.instance.Get(value.bankType == 1 ? "bank_save" : "bank_get");
			chipText.text = value.chip;
			timeText.text = value.daytime;
		}
	}
}
