/*
 * Holds one shop or owned prop entry as plain strings, filled field by field from decoded JSON
 * tables in FPPropManager. Nothing here parses or validates values, so numbers and dates stay as
 * the server's text. Each list fills only the fields it needs, so the other fields stay null.
 */
using System;
using UnityEngine;

public class FPPropInfo
{
	private string pid;
	private string pchips;
	private string pstones;
	private string poristones;
	private string bonuscharms;
	private string bonuschips;
	private string timelen;
	private string name;
	private string purpose;
	/// <summary>
	/// FPPropManager stores "0" here when a shop entry has no first_bonus key, and leaves it null
	/// for entries from the other shop lists.
	/// </summary>
	private string first_bonus;
	private string upid;
	private string type;
	private string buydate;
	private string deaddate;
	private string today;
	private string uid;
	private string createdate;
	private string deadline;
	/// <summary>
	/// FPPropManager fills this from the server key "usetime".
	/// </summary>
	private string usertime;
	/// <summary>
	/// FPPropManager keeps card entries only when the server's amount parses to an integer above
	/// zero, so those entries hold a positive value here.
	/// </summary>
	private string amount;
	private string status;
    private string usestate;
    public string Pid
    {
        get { return pid; }
        set { pid = value; }
    }

    public string Usestate
    {
        get { return usestate; }        
        // Null or empty input is stored as "0", so the getter returns null only when the setter
        // has never run.
        set {
            if (string.IsNullOrEmpty(value))
                usestate = "0";
            else
                usestate = value; }
    }

	public string Pchips {
		get {
			return pchips;
		}
		set {
			pchips = value;
		}
	}

	public string Pstones {
		get {
			return pstones;
		}
		set {
			pstones = value;
		}
	}
	
	public string Poristones {
		get {
			return poristones;
		}
		set {
			poristones = value;
		}
	}
	
	public string Bonuscharms {
		get {
			return bonuscharms;
		}
		set {
			bonuscharms = value;
		}
	}

	public string Bonuschips {
		get {
			return bonuschips;
		}
		set {
			bonuschips = value;
		}
	}

	public string FirstBonus {
		get {
			return first_bonus;
		}
		set {
			first_bonus = value;
		}
	}

	public string Timelen {
		get {
			return timelen;
		}
		set {
			timelen = value;
		}
	}

	public string Name {
		get {
			return name;
		}
		set {
			name = value;
		}
	}

	public string Purpose {
		get {
			return purpose;
		}
		set {
			purpose = value;
		}
	}
	
	public string Upid {
		get {
			return upid;
		}
		set {
			upid = value;
		}
	}
	
	public string Type {
		get {
			return type;
		}
		set {
			type = value;
		}
	}

	public string Buydate {
		get {
			return buydate;
		}
		set {
			buydate = value;
		}
	}

	public string Deaddate {
		get {
			return deaddate;
		}
		set {
			deaddate = value;
		}
	}

	public string Today {
		get {
			return today;
		}
		set {
			today = value;
		}
	}

	public string Uid {
		get {
			return uid;
		}
		set {
			uid = value;
		}
	}

	public string Createdate {
		get {
			return createdate;
		}
		set {
			createdate = value;
		}
	}

	public string Deadline {
		get {
			return deadline;
		}
		set {
			deadline = value;
		}
	}

	public string Usertime {
		get {
			return usertime;
		}
		set {
			usertime = value;
		}
	}

	public string Amount {
		get {
			return amount;
		}
		set {
			amount = value;
		}
	}

	public string Status {
		get {
			return status;
		}
		set {
			status = value;
		}
	}

	/// <summary>
	/// Formats the twenty fields from pid through status; first_bonus and usestate do not appear in
	/// the output.
	/// </summary>
	public override string ToString() {
		return string.Format("[FPPropInfo: pid={0}, pchips={1}, pstones={2}, poristones={3}, bonuscharms={4}, bonuschips={5}, timelen={6}, name={7}, purpose={8}, upid={9}, type={10}, buydate={11}, deaddate={12}, today={13}, uid={14}, createdate={15}, deadline={16}, usertime={17}, amount={18}, status={19}]", pid, pchips, pstones, poristones, bonuscharms, bonuschips, timelen, name, purpose, upid, type, buydate, deaddate, today, uid, createdate, deadline, usertime, amount, status);
	}
}
