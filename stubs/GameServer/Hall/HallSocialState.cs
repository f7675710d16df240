// The hall's social part of the server stand-in's memory: each player's mail, friends,
// table results for the win board, likes and red packs (HallSocialPlayer, by uid), and what the activities offer.
// All access goes through ServerState.Lock, as for the rest of the state.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class Mail
	{
		public int pid;
		public int fromid;		// 0 = the system
		public int toid;
		public string title = string.Empty;
		public string ps;
		public long golds;		// chips still to collect
		public long sendtime;
		public long readtime;
		public bool read;
	}

	public class HallSocialPlayer
	{
		public readonly List<Mail> mails = new List<Mail>();		// newest first
		public readonly HashSet<int> friends = new HashSet<int>();
		// The tables' results (win board, friend cards); the room server adds to them.
		public long winChanges;
		public int rounds;
		public int wins;
		// Likes of the day likeDay: received, given (by uid), whether the day's like bonus is taken.
		public DateTime likeDay;
		public int likes;
		public readonly HashSet<int> liked = new HashSet<int>();
		public bool likeBonusTaken;
		public long redPackRound = -1;	// the last red-pack round this player took one from
	}

	public class HallSocialState : PerPlayer<HallSocialPlayer>
	{
		int nextPid = 1;

		// Every new mailbox starts with this system mail.
		public string welcomeTitle = "Welcome";
		public string welcomeText = "Welcome to the tables! Here are some chips to start with.";
		public long welcomeGolds = 5000;
		public int maxMails = 30;
		public long mailMinGolds = 1000000;	// chips sent by mail: none, or at least this many

		public long likeReward = 500;		// chips for the one who likes
		public readonly long[] likeBonus = { 50000, 30000, 20000, 10000 };	// the day's like bonus by place, the last for any later place

		// A round of red packs starts every redPackPeriod seconds (unix time) with redPackCount packs; one a player a round.
		public int redPackPeriod = 600;
		public int redPackCount = 20;
		public long redPackMin = 1000, redPackMax = 10000;
		public long redPackRound = -1;
		public int redPackLeft;

		// The wheel room (the fourth room) opens for the first wheelOpen seconds of every hour.
		public int wheelOpen = 1800;

		// A new player's welcome mail.
		protected override void Added(int uid)
		{
			Send(0, uid, welcomeTitle, welcomeText, welcomeGolds);
		}

		// The player with the day's like counts (a new day starts them again).
		public HallSocialPlayer Today(int uid, long now)
		{
			HallSocialPlayer h = Of(uid);
			DateTime day = HallState.Day(now);
			if (h.likeDay != day)
			{
				h.likeDay = day;
				h.likes = 0;
				h.liked.Clear();
				h.likeBonusTaken = false;
			}
			return h;
		}

		public void MakeFriends(int a, int b)
		{
			Of(a).friends.Add(b);
			Of(b).friends.Add(a);
		}

		// A full mailbox drops its oldest mails that hold no chips.
		public void Send(int fromid, int toid, string title, string ps, long golds)
		{
			List<Mail> box = Of(toid).mails;
			box.Insert(0, new Mail { pid = nextPid++, fromid = fromid, toid = toid, title = title, ps = ps, golds = golds, sendtime = HallState.Now() });
			for (int i = box.Count - 1; i >= 0 && box.Count > maxMails; i--)
				if (box[i].golds == 0)
					box.RemoveAt(i);
		}
	}
}
