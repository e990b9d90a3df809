// Stand-in for the game's PHP server: one player's account as the server keeps it (read from and
// shaped like data/Players.json).
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class Player
	{
		#region Account
		public string userID;
		public int userIdx;
		public string nickName = "";
		public string lastLoginUDID;
		public bool isTutorialComplete;
		public int attendCount;
		public string lastAttendDay = "";
		#endregion

		#region Goods
		public int level = 1;
		public long exp;
		public long coin;
		public long lupy;
		public int bullet;
		public DateTime updateTime;
		/// <summary>Upgrade levels: character idx -> [HP, Accuracy, Agility], weapon idx -> [Attack, CSSpeed, Range].</summary>
		public Dictionary<int, int[]> chars = new Dictionary<int, int[]>();
		public Dictionary<int, int[]> weapons = new Dictionary<int, int[]>();
		public Dictionary<int, int> items = new Dictionary<int, int>();
		/// <summary>One-time payment packs already bought.</summary>
		public List<int> payments = new List<int>();
		#endregion

		#region Play
		public int selectedChar;
		public int selectedWeapon;
		public int[] activeItem = new int[5];
		public int[] passiveItem = new int[3];
		public string gamePlayKey;
		public long bestScore;
		public long killCount;
		public long weekScore;
		public long weekMeter;
		public int weekScoreChar;
		/// <summary>Weeks finished first, second and third, as a comma list.</summary>
		public string rankingCount = "0,0,0";
		#endregion

		public int Count(int itemIdx)
		{
			int count;
			return items.TryGetValue(itemIdx, out count) ? count : 0;
		}
	}
}
