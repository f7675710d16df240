// The older screens' part of the server stand-in's memory: each player's bank log and VIP rebate day
// (FpPlayer, by uid). Their cards and packs are the hall's (HallState). All access goes through ServerState.Lock.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class BankLog
	{
		public int type;		// 1 save, 2 get
		public long golds;
		public DateTime created;
	}

	public class FpPlayer
	{
		public readonly List<BankLog> bankLog = new List<BankLog>();	// newest first
		public DateTime rebateDate;		// the day the VIP rebate was last taken
	}

	public class FpState : PerPlayer<FpPlayer>
	{
		public int bankLogSize = 20;
		public readonly string[] vipCards = { "18", "19", "20", "21" };	// the diamond cards whose holder is VIP
		public long vipBonus = 5000;	// the day's rebate per VIP level
		public int nicknameMax = 16;
	}
}
