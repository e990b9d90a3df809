// Stand-in for the game's PHP server: answers the pages NetworkManager requests on 127.0.0.1 with
// JSON computed from the request, the players it keeps in memory and data/StaticTables.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public class Server
	{
		#region Fields
		static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true };

		TcpListener m_listener;
		Thread m_thread;
		JsonObject m_tables;
		JsonObject m_newPlayer;
		List<Player> m_players;
		Random m_random = new Random();

		/// <summary>The port listened on (the one asked for, or the free one picked for port 0).</summary>
		public int Port { get; private set; }

		/// <summary>Added to the clock for the bullet times (a test's simulated time can move the server's on).</summary>
		public TimeSpan TimeShift { get; set; }

		/// <summary>The clock the times are counted on: the system clock, or the game's when the host runs this server.</summary>
		public Func<DateTime> Clock { get; set; } = () => DateTime.Now;

		/// <summary>The account of a device, whose values a test may set (e.g. no bullets left).</summary>
		public Player Account(string userID)
		{
			lock (m_players)
			{
				return m_players.Find(x => x.userID == userID);
			}
		}
		#endregion

		#region Start / Stop
		/// <summary>Loads the tables and the players (data/Players.json) and listens on 127.0.0.1.</summary>
		public void Start(int port)
		{
			string data = Path.Combine(AppContext.BaseDirectory, "data");
			m_tables = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "StaticTables.json"))).AsObject();
			JsonNode players = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "Players.json")));
			m_newPlayer = players["newPlayer"].AsObject();
			m_players = players["players"].Deserialize<List<Player>>(s_options);
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			m_thread = new Thread(Listen) { IsBackground = true };
			m_thread.Start();
		}

		public void Stop()
		{
			m_listener.Stop();
			m_thread.Join();
		}

		void Listen()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = m_listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				using (client)
				{
					try
					{
						Serve(client.GetStream());
					}
					catch (Exception e)
					{
						Console.Error.WriteLine(e);
					}
				}
			}
		}

		/// <summary>Reads one GET request and writes the page's JSON (404 for a page it does not know).</summary>
		void Serve(NetworkStream stream)
		{
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string[] target = reader.ReadLine().Split(' ')[1].Split('?', 2);
			while (!string.IsNullOrEmpty(reader.ReadLine()))
			{
			}
			Dictionary<string, string> query = new Dictionary<string, string>();
			foreach (string pair in target.Length > 1 ? target[1].Split('&') : new string[0])
			{
				string[] kv = pair.Split('=', 2);
				query[kv[0]] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
			}
			// Whole seconds, as the times are sent.
			DateTime now = Clock() + TimeShift;
			now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
			JsonObject reply;
			lock (m_players)
			{
				reply = Handle(target[0].Substring(target[0].LastIndexOf('/') + 1), query, now);
			}
			byte[] body = Encoding.UTF8.GetBytes(reply == null ? "no such page" : reply.ToJsonString());
			stream.Write(Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 {0}\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n",
				reply == null ? "404 Not Found" : "200 OK", body.Length)));
			stream.Write(body);
		}
		#endregion

		#region Pages
		JsonObject Handle(string page, Dictionary<string, string> q, DateTime now)
		{
			switch (page)
			{
				case "getLoginPage.php":
					return Login(q["userID"], q["appVersion"], now);
				case "getStaticGameDataPage.php":
					JsonObject all = Reply(1);
					foreach (KeyValuePair<string, JsonNode> table in m_tables)
						all[table.Key] = table.Value.DeepClone();
					return all;
				case "getRankingPage.php":
					// The ranking is the root's children, one a player, best week score first.
					JsonObject rank = Reply(1);
					foreach (Player other in m_players.OrderByDescending(x => x.weekScore))
						rank[other.userIdx.ToString()] = UserNode(other);
					return rank;
			}
			Player p = m_players.Find(x => x.userIdx.ToString() == q.GetValueOrDefault("userIdx"));
			if (p == null || p.lastLoginUDID != q.GetValueOrDefault("lastLoginUDID"))
				return page.EndsWith(".php") ? Reply(4) : null;
			bool isLupy = q.ContainsKey("buyType") && q["buyType"] == "102";
			switch (page)
			{
				case "changeNickNamePage.php":
					if (m_players.Exists(x => x != p && x.nickName == q["nickName"]))
						return Reply(-4);
					p.nickName = q["nickName"];
					return Reply(1);
				case "selectCharacterPage.php":
					return SelectCharacter(p, int.Parse(q["charidx"]));
				case "buyStorePage.php":
					// Bullets already recharged are added before a bullet pack.
					Recharge(p, now);
					return Buy(p, int.Parse(q["itemIdx"]), int.Parse(q["actionType"]), isLupy, int.Parse(q["count"]));
				case "upgradeCharPage.php":
				case "upgradeWeaponPage.php":
					return Upgrade(p, page == "upgradeCharPage.php", int.Parse(q["idx"]), int.Parse(q["upgradeType"]), isLupy, int.Parse(q["count"]));
				case "getGambleItemPage.php":
					return Gamble(p, int.Parse(q["idx"]));
				case "buyBillingPage.php":
					Recharge(p, now);
					return Billing(p, q["idx"]);
				case "addBulletPage.php":
					bool isFull = p.bullet >= Config("MaxBulletCount");
					Recharge(p, now);
					return Bullets(Reply(isFull ? -15 : 1), p, now);
				case "startPlayPage.php":
					return StartPlay(p, q, now);
				case "continuePlayPage.php":
					long cost = (long)Config("continueCoin");
					if (q["gamePlayKey"] != p.gamePlayKey)
						return Reply(0);
					if (p.lupy < cost)
						return Reply(-17);
					p.lupy -= cost;
					JsonObject cont = Reply(1);
					cont["retLupy"] = p.lupy;
					return cont;
				case "endPlayPage.php":
					return EndPlay(p, q);
				case "tutorialPage.php":
					p.isTutorialComplete = true;
					return Reply(1);
			}
			return null;
		}

		/// <summary>A device not seen before becomes a new player (retCode 2); the first login of a day stamps attendance and grants that day's reward.</summary>
		JsonObject Login(string userID, string version, DateTime now)
		{
			int code = 1;
			Player p = m_players.Find(x => x.userID == userID);
			if (p == null)
			{
				p = m_newPlayer.Deserialize<Player>(s_options);
				p.userID = userID;
				p.userIdx = m_players.Count == 0 ? 1 : m_players.Max(x => x.userIdx) + 1;
				p.updateTime = now;
				m_players.Add(p);
				code = 2;
			}
			p.lastLoginUDID = Guid.NewGuid().ToString("N");
			Recharge(p, now);
			string today = now.ToString("yyyy-MM-dd");
			bool isAttend = p.lastAttendDay != today;
			if (isAttend)
			{
				JsonArray days = m_tables["static_tbl_attendance"].AsArray();
				p.attendCount = p.attendCount % days.Count + 1;
				JsonNode day = Row("static_tbl_attendance", "idx", p.attendCount);
				Grant(p, (int)day["itemIdx"], (long)day["rewardValue"]);
				p.lastAttendDay = today;
			}
			JsonObject r = Bullets(UserNode(p), p, now);
			r["retCode"] = code;
			r["retVersion"] = version;
			r["lastLoginUDID"] = p.lastLoginUDID;
			r["coin"] = p.coin;
			r["lupy"] = p.lupy;
			r["isTutorialComplete"] = p.isTutorialComplete;
			r["isAttend"] = isAttend;
			r["attendCount"] = p.attendCount;
			// The client selects the first character and weapon listed: the selected ones go first.
			r["character"] = new JsonArray(p.chars.OrderBy(c => c.Key != p.selectedChar).Select(c => (JsonNode)new JsonObject { ["idx"] = c.Key, ["sta"] = c.Value[0], ["acc"] = c.Value[1], ["spd"] = c.Value[2] }).ToArray());
			r["weapon"] = new JsonArray(p.weapons.OrderBy(w => w.Key != p.selectedWeapon).Select(w => (JsonNode)new JsonObject { ["idx"] = w.Key, ["pow"] = w.Value[0], ["rev"] = w.Value[1], ["ran"] = w.Value[2] }).ToArray());
			r["item"] = new JsonArray(p.items.Select(i => (JsonNode)new JsonObject { ["itemIdx"] = i.Key, ["count"] = i.Value }).ToArray());
			r["notBuyPayment"] = new JsonArray(p.payments.Select(i => (JsonNode)i).ToArray());
			r["activeItemSlot"] = string.Join(",", p.activeItem);
			r["passiveItemSlot"] = string.Join(",", p.passiveItem);
			return r;
		}

		/// <summary>The first character is free: it and its base weapon become owned.</summary>
		JsonObject SelectCharacter(Player p, int charIdx)
		{
			JsonNode row = Row("static_tbl_character", "idx", charIdx);
			if (row == null)
				return Reply(0);
			if (p.chars.Count > 0)
				return Reply(-18);
			int weapon = BaseWeapon((string)row["name"]);
			p.chars[charIdx] = new int[3];
			p.weapons[weapon] = new int[3];
			p.selectedChar = charIdx;
			p.selectedWeapon = weapon;
			p.weekScoreChar = charIdx;
			JsonObject r = Reply(1);
			r["itemIdx"] = charIdx;
			r["baseItem"] = new JsonObject { ["itemIdx"] = weapon };
			return r;
		}

		/// <summary>actionType 3002 item (count units of its amount), 3003 weapon, 3004 character (with its base weapon).</summary>
		JsonObject Buy(Player p, int idx, int actionType, bool isLupy, int count)
		{
			JsonNode row = Row(actionType == 3002 ? "static_tbl_item" : actionType == 3003 ? "static_tbl_weapon" : "static_tbl_character", "idx", idx);
			if (row == null || actionType < 3002 || actionType > 3004)
				return Reply(0);
			if (actionType == 3003 && p.weapons.ContainsKey(idx) || actionType == 3004 && p.chars.ContainsKey(idx))
				return Reply(-18);
			if (actionType != 3002)
				count = 1;
			ref long money = ref Money(p, isLupy);
			long price = (long)row[isLupy ? "priceByLupy" : "priceByCoin"] * count;
			if (money < price)
				return Reply(isLupy ? -17 : -6);
			money -= price;
			JsonObject r = Reply(1);
			if (actionType == 3002)
			{
				// A gold pack adds to the coin, a bullet pack to the bullets, any other item to its count.
				int shop = (int)row["shopNum"];
				r["retAmount"] = Grant(p, shop == 3 ? 100 : shop == 4 ? 101 : idx, (long)row["amount"] * count);
			}
			else if (actionType == 3003)
				p.weapons[idx] = new int[3];
			else
			{
				int weapon = BaseWeapon((string)row["name"]);
				p.chars[idx] = new int[3];
				p.weapons.TryAdd(weapon, new int[3]);
				r["baseItem"] = new JsonObject { ["itemIdx"] = weapon };
			}
			r["actionType"] = actionType;
			r["itemIdx"] = idx;
			r["buyType"] = isLupy ? 102 : 100;
			r["restValue"] = money;
			return r;
		}

		/// <summary>upgradeType 1-3 raises that stat's level by count at the row's per-level price, up to config MaxUpgrade.</summary>
		JsonObject Upgrade(Player p, bool isChar, int idx, int upgradeType, bool isLupy, int count)
		{
			int[] levels;
			if (!(isChar ? p.chars : p.weapons).TryGetValue(idx, out levels) || upgradeType < 1 || upgradeType > 3)
				return Reply(0);
			if (levels[upgradeType - 1] + count > Config("MaxUpgrade"))
				return Reply(-18);
			JsonNode row = Row(isChar ? "static_tbl_character" : "static_tbl_weapon", "idx", idx);
			ref long money = ref Money(p, isLupy);
			long price = (long)row[isLupy ? "lvUPPriceByLupy" : "lvUPPriceByCoin"] * count;
			if (money < price)
				return Reply(isLupy ? -17 : -6);
			money -= price;
			levels[upgradeType - 1] += count;
			JsonObject r = Reply(1);
			r["idx"] = idx;
			r["upgradeType"] = upgradeType;
			r["upgradeValue"] = levels[upgradeType - 1];
			r["buyType"] = isLupy ? 102 : 100;
			r["restValue"] = money;
			return r;
		}

		/// <summary>idx 1 normal, 2 premium (static_tbl_gamble): spends its lupy and wins a random active item at or above its minimum lupy price.</summary>
		JsonObject Gamble(Player p, int idx)
		{
			JsonNode gamble = Row("static_tbl_gamble", "idx", idx);
			if (gamble == null)
				return Reply(0);
			long price = (long)gamble["priceByLupy"];
			if (p.lupy < price)
				return Reply(-17);
			List<JsonNode> pool = m_tables["static_tbl_item"].AsArray().Where(x => (int)x["type"] == 1 && (int)x["priceByLupy"] >= (int)gamble["minPriceByLupy"]).ToList();
			JsonNode item = pool[m_random.Next(pool.Count)];
			p.lupy -= price;
			JsonObject r = Reply(1);
			r["itemIdx"] = (int)item["idx"];
			r["retAmount"] = Grant(p, (int)item["idx"], (long)item["amount"]);
			r["restValue"] = p.lupy;
			return r;
		}

		/// <summary>Grants a paid pack (by the plug-in's purchase string "code/price/amount") as the real server does after the store's receipt; a one-time pack (shopType 2) only once.</summary>
		JsonObject Billing(Player p, string idx)
		{
			JsonNode pay = m_tables["static_tbl_payment"].AsArray().FirstOrDefault(x => (string)x["code"] == idx.Split('/')[0]);
			if (pay == null)
				return Reply(0);
			int shopType = (int)pay["shopType"];
			int payIdx = (int)pay["idx"];
			if (shopType == 2 && p.payments.Contains(payIdx))
				return Reply(-18);
			if (shopType == 2)
				p.payments.Add(payIdx);
			bool isGoods = (long)pay["amount"] > 0;
			p.lupy += (long)pay["amount"];
			JsonArray items = new JsonArray();
			foreach (string part in ((string)pay["item"]).Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = part.Split(':');
				int itemIdx = int.Parse(kv[0]);
				long total = Grant(p, itemIdx, long.Parse(kv[1]));
				if (itemIdx >= 100 && itemIdx <= 102)
					isGoods = true;
				else
					items.Add(new JsonObject { ["itemIdx"] = itemIdx, ["retAmount"] = total });
			}
			JsonObject r = Reply(1);
			r["shopType"] = shopType;
			r["paymentIdx"] = payIdx;
			r["item"] = items;
			r["isGoods"] = isGoods;
			r["retLupy"] = p.lupy;
			r["retCoin"] = p.coin;
			r["retBullet"] = p.bullet;
			return r;
		}

		/// <summary>Spends a bullet (-5 with none) for owned character, weapon and equipped items (-20 otherwise) and answers the play key.</summary>
		JsonObject StartPlay(Player p, Dictionary<string, string> q, DateTime now)
		{
			Recharge(p, now);
			if (p.bullet < 1)
				return Reply(-5);
			int charIdx = int.Parse(q["charidx"]);
			int weaponIdx = int.Parse(q["weaponidx"]);
			int[] active = Numbers(q["activeItemSlot"]).Select(x => (int)x).ToArray();
			int[] passive = Numbers(q["passiveItemSlot"]).Select(x => (int)x).ToArray();
			if (!p.chars.ContainsKey(charIdx) || !p.weapons.ContainsKey(weaponIdx) || active.Concat(passive).Any(x => x != 0 && p.Count(x) < 1))
				return Reply(-20);
			// Leaving a full stock starts the charge time now.
			if (p.bullet == Config("MaxBulletCount"))
				p.updateTime = now;
			p.bullet--;
			p.selectedChar = charIdx;
			p.selectedWeapon = weaponIdx;
			p.activeItem = active;
			p.passiveItem = passive;
			p.gamePlayKey = Guid.NewGuid().ToString("N");
			JsonObject r = Bullets(Reply(1), p, now);
			r["retGamePlayKey"] = p.gamePlayKey;
			return r;
		}

		/// <summary>Adds the run's coin, lupy, exp and kills, takes the used active items, raises the level by static_tbl_level with its rewards and keeps the best and week scores.</summary>
		JsonObject EndPlay(Player p, Dictionary<string, string> q)
		{
			if (q["gamePlayKey"] != p.gamePlayKey)
				return Reply(0);
			p.gamePlayKey = null;
			long getCoin = long.Parse(q["getCoin"]);
			long getLupy = long.Parse(q["getLupy"]);
			double getExp = Numbers(q["getExp"])[0];
			double meter = Numbers(q["meter"])[0];
			double[] kills = Numbers(q["killCount"]);
			double[] used = Numbers(q["useItemCount"]);
			for (int i = 1; i < kills.Length; i += 2)
				p.killCount += (long)kills[i];
			for (int i = 0; i < used.Length && i < p.activeItem.Length; i++)
			{
				if (p.activeItem[i] != 0)
					p.items[p.activeItem[i]] = Math.Max(0, p.Count(p.activeItem[i]) - (int)used[i]);
			}
			p.exp += (long)getExp;
			int levelUp = 0;
			long lvUpCoin = 0, lvUpLupy = 0;
			JsonNode next;
			while ((next = Row("static_tbl_level", "level", p.level + 1)) != null && p.exp >= (long)next["exp"])
			{
				p.level++;
				levelUp++;
				lvUpCoin += (long)next["rewardCoin"];
				lvUpLupy += (long)next["rewardLupy"];
			}
			p.coin += getCoin + lvUpCoin;
			p.lupy += getLupy + lvUpLupy;
			// The score as ResultPanel counts it: meters, stage and exp.
			long score = (long)meter + int.Parse(q["endStage"]) + (long)getExp;
			p.bestScore = Math.Max(p.bestScore, score);
			if (score > p.weekScore)
			{
				p.weekScore = score;
				p.weekMeter = (long)meter;
				p.weekScoreChar = p.selectedChar;
			}
			JsonObject r = Reply(1);
			r["totalCoin"] = p.coin;
			r["totalLupy"] = p.lupy;
			r["level"] = p.level;
			r["totalexp"] = p.exp;
			r["killCount"] = p.killCount;
			r["weekScoreChar"] = p.weekScoreChar;
			r["getCoin"] = getCoin;
			r["getLupy"] = getLupy;
			r["getExp"] = getExp;
			r["isLevelUp"] = levelUp;
			r["lvUpCoin"] = lvUpCoin;
			r["lvUpLupy"] = lvUpLupy;
			return r;
		}
		#endregion

		#region Helpers
		static JsonObject Reply(int retCode)
		{
			return new JsonObject { ["retCode"] = retCode };
		}

		/// <summary>The keys UserInfo reads, for a ranking row and the start of the login reply.</summary>
		static JsonObject UserNode(Player p)
		{
			return new JsonObject
			{
				["userIdx"] = p.userIdx, ["nickName"] = p.nickName, ["level"] = p.level, ["exp"] = p.exp,
				["weekScore"] = p.weekScore, ["weekMeter"] = p.weekMeter, ["weekScoreChar"] = p.weekScoreChar,
				["bestScore"] = p.bestScore, ["killCount"] = p.killCount,
				["rankingCount"] = p.rankingCount,
			};
		}

		static JsonObject Bullets(JsonObject r, Player p, DateTime now)
		{
			r["dtServerTime"] = now.ToString("yyyy-MM-dd HH:mm:ss");
			r["updateTime"] = p.updateTime.ToString("yyyy-MM-dd HH:mm:ss");
			r["bulletNowCount"] = p.bullet;
			return r;
		}

		/// <summary>One bullet a config bulletChargeTime seconds since updateTime, up to config MaxBulletCount.</summary>
		void Recharge(Player p, DateTime now)
		{
			int max = (int)Config("MaxBulletCount");
			double charge = Config("bulletChargeTime");
			int add = (int)((now - p.updateTime).TotalSeconds / charge);
			if (p.bullet >= max || add < 1)
				return;
			p.bullet = Math.Min(max, p.bullet + add);
			p.updateTime = p.bullet == max ? now : p.updateTime.AddSeconds(add * charge);
		}

		/// <summary>Adds count to item idx (100 coin, 101 bullets, 102 lupy) and answers the new total.</summary>
		static long Grant(Player p, int idx, long count)
		{
			switch (idx)
			{
				case 100:
					return p.coin += count;
				case 101:
					return p.bullet += (int)count;
				case 102:
					return p.lupy += count;
			}
			return p.items[idx] = p.Count(idx) + (int)count;
		}

		static ref long Money(Player p, bool isLupy)
		{
			if (isLupy)
				return ref p.lupy;
			return ref p.coin;
		}

		int BaseWeapon(string charName)
		{
			return (int)m_tables["static_tbl_weapon"].AsArray().First(x => (string)x["equipCharacter"] == charName)["idx"];
		}

		JsonNode Row(string table, string key, int value)
		{
			JsonNode rows = m_tables[table];
			return rows == null ? null : rows.AsArray().FirstOrDefault(x => (int)x[key] == value);
		}

		double Config(string key)
		{
			return (double)m_tables["config_InGame"][key];
		}

		static double[] Numbers(string list)
		{
			return list.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
		}
		#endregion
	}
}
