using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The local player's state, filled by InitData from the login reply and kept up to date from the
/// server's replies: currencies, level, bullets and their recharge, owned characters and weapons
/// with their upgrade levels, item counts and the equipped items. Being a UserInfo, the player
/// also takes his own row in the ranking.
/// </summary>
public class PlayerInfoManager : UserInfo
{
	#region Field
	/// <summary>
	/// Slots shown on the ready screen; the server takes the active list padded to 5 and the
	/// passive one to 3.
	/// </summary>
	private const int MaxActiveItem = 3;
	private const int MaxPassiveItem = 3;
	private const int MaxBullet = 5;

	static PlayerInfoManager m_instance;

	private Dictionary<PlayerCharacterType, CharData> m_CharDic = new Dictionary<PlayerCharacterType, CharData> ();
	private Dictionary<int, WeaponData> m_WeaponDic = new Dictionary<int, WeaponData> ();
	private Dictionary<int, int> m_ItemCount = new Dictionary<int, int> ();
	private List<uint> m_NotBuyPayment = new List<uint> ();

	private DateTime m_dtServerTime;
	private float m_fServerTimeReceived;
	private NetworkManager m_chargeRunner;

	/// <summary>
	/// The bullet count; currentBulletCount is the same value.
	/// </summary>
	public ushort m_usCurrentBulletCount;
	#endregion

	public static PlayerInfoManager Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new PlayerInfoManager();
			}
			return m_instance;
		}
	}

	#region Property
	public string LastLoginUDID
	{ get; private set; }

	public uint coin
	{ get; set; }

	public uint lupy
	{ get; set; }

	public uint exp
	{ get; set; }

	public PlayerCharacterType selectedChar
	{ get; set; }

	public int selectedWeapon
	{ get; set; }

	/// <summary>
	/// The character or weapon the lobby's picker shows, owned or not.
	/// </summary>
	public PlayerCharacterType centerChar
	{ get; set; }

	public int centerWeapon
	{ get; set; }

	public bool isTutorialComplete
	{ get; set; }

	public bool isAttend
	{ get; set; }

	public int attendCount
	{ get; private set; }

	public List<int> equipActiveItemList
	{ get; private set; }

	public List<int> equipPassiveItemList
	{ get; private set; }

	public int CharacterCount
	{ get { return m_CharDic.Count; } }

	public ushort currentBulletCount
	{
		get { return m_usCurrentBulletCount; }
		set { m_usCurrentBulletCount = value; }
	}

	public int MaxBulletCount
	{ get { return MaxBullet; } }

	/// <summary>
	/// Seconds left until the next bullet.
	/// </summary>
	public float chargeTime
	{ get; private set; }

	/// <summary>
	/// The server's clock: the time it last sent, moved on by the real time passed since.
	/// </summary>
	public DateTime ServerTime
	{
		get { return m_dtServerTime.AddSeconds (Time.realtimeSinceStartup - m_fServerTimeReceived); }
		set
		{
			m_dtServerTime = value;
			m_fServerTimeReceived = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// When the server last added a bullet; the next comes bulletChargeTime seconds later.
	/// </summary>
	public DateTime LastChargeTime
	{ get; set; }
	#endregion

	#region Data
	/// <summary>
	/// Reads the login reply. The first character and the first weapon in its lists become the
	/// selected ones; the equipped items come back as the comma lists GameStart sent.
	/// </summary>
	public void InitData(JSONNode data)
	{
		SetData (data);
		LastLoginUDID = data ["lastLoginUDID"].Value;
		coin = data ["coin"].AsUInt;
		lupy = data ["lupy"].AsUInt;
		exp = data ["exp"].AsUInt;
		isTutorialComplete = data ["isTutorialComplete"].AsBool;
		isAttend = data ["isAttend"].AsBool;
		attendCount = data ["attendCount"].AsInt;
		ServerTime = data ["dtServerTime"].AsDate;
		LastChargeTime = data ["updateTime"].AsDate;
		currentBulletCount = (ushort)data ["bulletNowCount"].AsInt;

		m_CharDic.Clear ();
		m_WeaponDic.Clear ();
		m_ItemCount.Clear ();
		m_NotBuyPayment.Clear ();
		JSONNode node = data ["character"];
		for (int i = 0; i < node.Count; i++)
			AddChar ((PlayerCharacterType)node [i] ["idx"].AsInt, new CharData (node [i]));
		node = data ["weapon"];
		for (int i = 0; i < node.Count; i++)
			AddWeapon (node [i] ["idx"].AsInt, new WeaponData (node [i]));
		node = data ["item"];
		for (int i = 0; i < node.Count; i++)
			SetItemCount (node [i] ["itemIdx"].AsInt, node [i] ["count"].AsInt);
		node = data ["notBuyPayment"];
		for (int i = 0; i < node.Count; i++)
			AddNotBuyPayment (node [i].AsInt);

		equipActiveItemList = Utility.GetSplit<int> (data ["activeItemSlot"].Value);
		equipActiveItemList.RemoveAll (idx => idx == 0);
		equipPassiveItemList = Utility.GetSplit<int> (data ["passiveItemSlot"].Value);
		equipPassiveItemList.RemoveAll (idx => idx == 0);
	}

	public void SetNickName(string nickName)
	{
		NickName = nickName;
	}

	/// <summary>
	/// The character shown on the player's ranking row.
	/// </summary>
	public void SetRankChar(int charIdx)
	{
		charType = (PlayerCharacterType)charIdx;
	}

	/// <summary>
	/// A score above the record becomes the record; one above this week's score also sets the
	/// week's score and distance.
	/// </summary>
	public void SetBest(int score, int meter)
	{
		if (score > BestScore)
			BestScore = (uint)score;
		if (score <= WeekScore)
			return;
		WeekScore = score;
		WeekMeter = meter;
	}

	/// <summary>
	/// Matches the weapon sprite's object name, an enum name or number.
	/// </summary>
	public static PlayerWeaponType ToWeapongType(string name)
	{
		return Utility.ConvertEnum<PlayerWeaponType> (name);
	}
	#endregion

	#region Character and Weapon
	/// <summary>
	/// A newly owned character starts at level 0 in every stat.
	/// </summary>
	public void AddChar(int charIdx)
	{
		if (!IsBuyChar ((PlayerCharacterType)charIdx))
			AddChar ((PlayerCharacterType)charIdx, new CharData ());
	}

	void AddChar(PlayerCharacterType type, CharData data)
	{
		m_CharDic [type] = data;
		if (m_CharDic.Count == 1)
			centerChar = selectedChar = type;
	}

	public void AddWeapon(int weaponIdx)
	{
		if (!IsBuyWeapon (weaponIdx))
			AddWeapon (weaponIdx, new WeaponData ());
	}

	void AddWeapon(int weaponIdx, WeaponData data)
	{
		m_WeaponDic [weaponIdx] = data;
		if (m_WeaponDic.Count == 1)
			centerWeapon = selectedWeapon = weaponIdx;
	}

	public bool IsBuyChar(PlayerCharacterType type)
	{
		return m_CharDic.ContainsKey (type);
	}

	public bool IsBuyWeapon(int weaponIdx)
	{
		return m_WeaponDic.ContainsKey (weaponIdx);
	}

	/// <summary>
	/// Null when the character is not owned.
	/// </summary>
	public CharData GetCharData(PlayerCharacterType type)
	{
		CharData data;
		m_CharDic.TryGetValue (type, out data);
		return data;
	}

	public WeaponData GetWeaponData(int weaponIdx)
	{
		WeaponData data;
		m_WeaponDic.TryGetValue (weaponIdx, out data);
		return data;
	}
	#endregion

	#region Item
	public int GetItemCount(int itemIdx)
	{
		int count;
		m_ItemCount.TryGetValue (itemIdx, out count);
		return count;
	}

	/// <summary>
	/// Returns the count it stored.
	/// </summary>
	public int SetItemCount(int itemIdx, int count)
	{
		return m_ItemCount [itemIdx] = count;
	}

	public bool isEquipActiveItem(int itemIdx)
	{
		return equipActiveItemList.Contains (itemIdx);
	}

	public bool isEquipPassiveItem(int itemIdx)
	{
		return equipPassiveItemList.Contains (itemIdx);
	}

	/// <summary>
	/// -1 when none is owned, 0 when every slot is full, 1 when equipped (or already equipped).
	/// </summary>
	public int EquipActiveItem(ItemInfo info)
	{
		return Equip (equipActiveItemList, MaxActiveItem, info.idx);
	}

	public int EquipPassiveItem(ItemInfo info)
	{
		return Equip (equipPassiveItemList, MaxPassiveItem, info.idx);
	}

	int Equip(List<int> list, int maxCount, int itemIdx)
	{
		if (GetItemCount (itemIdx) <= 0)
			return -1;
		if (list.Contains (itemIdx))
			return 1;
		if (list.Count >= maxCount)
			return 0;
		list.Add (itemIdx);
		return 1;
	}

	public void UnEquipActiveItem(int itemIdx)
	{
		equipActiveItemList.Remove (itemIdx);
	}

	public void UnEquipPassiveItem(int itemIdx)
	{
		equipPassiveItemList.Remove (itemIdx);
	}

	/// <summary>
	/// One-time packs (ShopType.Diamond) already bought, which the charge tab no longer offers.
	/// </summary>
	public void AddNotBuyPayment(int paymentIdx)
	{
		m_NotBuyPayment.Add ((uint)paymentIdx);
	}

	public bool isNotBuyPayment(uint paymentIdx)
	{
		return m_NotBuyPayment.Contains (paymentIdx);
	}
	#endregion

	#region Bullet
	/// <summary>
	/// Starts the recharge once on NetworkManager, which outlives scene loads, so that it runs for
	/// the rest of the session; a new NetworkManager (a restarted engine) gets it again.
	/// </summary>
	public void CheckAndStartBulletCharge()
	{
		NetworkManager network = SingletonObject<NetworkManager>.Instance;
		if (m_chargeRunner == network)
			return;
		m_chargeRunner = network;
		network.StartCoroutine (BulletCharge ());
	}

	/// <summary>
	/// Below the maximum, one bullet comes each bulletChargeTime seconds after LastChargeTime, as
	/// the server counts them; chargeTime is the time left to the next. Bought bullets may go
	/// above the maximum, and then none is added.
	/// </summary>
	IEnumerator BulletCharge()
	{
		while (true)
		{
			if (m_usCurrentBulletCount < MaxBullet && StaticData.bulletChargeTime > 0)
			{
				double passed = (ServerTime - LastChargeTime).TotalSeconds;
				if (passed >= StaticData.bulletChargeTime)
				{
					++m_usCurrentBulletCount;
					LastChargeTime = LastChargeTime.AddSeconds (StaticData.bulletChargeTime);
					continue;
				}
				chargeTime = StaticData.bulletChargeTime - (float)passed;
			}
			yield return null;
		}
	}
	#endregion
}
