/*
 * Shows one ranked player's name, gold and prize in three labels. Assigning a Player to _Player
 * refreshes them, with gold formatted by NumberUtil.formatAddDou, while assigning null stores it
 * and leaves the labels as they were.
 */
using UnityEngine;
using UnityEngine.UI;

public class HallBastTopPlayer : MonoBehaviour {
	public class Player{
		public string name=string.Empty;
		public long golds;
		public string prize=string.Empty;
	}

	public Text namelabel;
	public Text goldslabel;
	public Text prizelabel;
	private Player _player;
	
	public Player _Player{
		get{
			return _player;
		}
		set{
			_player=value;
			if(_player!=null){  
				namelabel.text=_player.name;
				goldslabel.text=NumberUtil.formatAddDou(_player.golds.ToString());
				prizelabel.text=_player.prize;
			}
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
}
