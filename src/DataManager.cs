/*
 * Holds static game tables (characters, enemies, bosses, weapons, vehicles, items, payments,
 * attendance, drop rates, levels, rank rewards, stage spawns) and answers lookups over them. Init
 * with a JSON root fills each table from its named child in a fixed order, then copies in-game
 * constants into StaticData. The lazy getters call Init() with no node, which returns at once, so
 * a table stays null until Init(node) has run. Only the tutorial list loads itself, from a
 * resource file. Stage spawn tables also come from resource text files rather than the JSON root.
 * Lookups return null or 0 when a key is missing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.SocialPlatforms;


/// <summary>
/// GameData 매니져 Player, Enemy, item 
/// </summary>
public class DataManager : Singleton<DataManager>
{
	/// <summary>
	/// Keyed by the second field of each character row (see SetCharacterStats).
	/// </summary>
	private Dictionary<string, PlayerCharacterStats> m_PlayerStatsDictionary = null;
	/// <summary>
	/// Like the other lazy getters here, calls Init() without a node, which returns immediately, so
	/// this yields null until Init(node) has run.
	/// </summary>
	public Dictionary<string, PlayerCharacterStats> PlayerStatsDictionary {
		get {
			if (m_PlayerStatsDictionary == null)
				Init ();
			return m_PlayerStatsDictionary;
		}
	}
	private Dictionary<string, EnemyCharacterStats> m_EnemyStatsDictionary = null;
	public Dictionary<string, EnemyCharacterStats> EnemyStatsDictionary {
		get {
			if (m_EnemyStatsDictionary == null)
				Init ();
			return m_EnemyStatsDictionary;
		}
	}
	/// <summary>
	/// Stage name, such as "Stage1", to boss type to stats.
	/// </summary>
	private Dictionary<string, Dictionary<BossType, BossCharacterStats>> m_BossStatsDictionary = null;
	public Dictionary<string, Dictionary<BossType, BossCharacterStats>> BossStatsDictionary {
		get {
			if (m_BossStatsDictionary == null)
				Init ();
			return m_BossStatsDictionary;
		}
	}
	/// <summary>
	/// Stage number starting at 1, mapped to enemy spawns sorted by Meter.
	/// </summary>
	private Dictionary<int, List<StageEnemySpawnInfo>> m_StageEnemySpawnInfoDictionary = null;
	public Dictionary<int, List<StageEnemySpawnInfo>> StageEnemySpawnInfoDictionary {
		get {
			if (m_StageEnemySpawnInfoDictionary == null)
				Init ();
			return m_StageEnemySpawnInfoDictionary;
		}
	}

	private Dictionary<int, List<StageItemSpawnInfo>> m_StageItemSpawnInfoDictionary = null;
	public Dictionary<int, List<StageItemSpawnInfo>> StageItemSpawnInfoDictionary {
		get {
			if (m_StageItemSpawnInfoDictionary == null)
				Init ();
			return m_StageItemSpawnInfoDictionary;
		}
	}


	/// <summary>
	/// Character name to (weapon name to weapon idx). Filled beside m_PlayerWeaponDictionary and
	/// read only by the name-based weapon lookups.
	/// </summary>
	private Dictionary<string, Dictionary<string, int>> m_ConvertPlayerWeaponDictionary = null;
	private Dictionary<int, PlayerWeaponStats> m_PlayerWeaponDictionary = null;
	public Dictionary<int, PlayerWeaponStats> PlayerWeaponDictionary {
		get {
			if (m_PlayerWeaponDictionary == null)
				Init ();
			return m_PlayerWeaponDictionary;
		}
	}

	private Dictionary<string, PlayerVehicleStats> m_PlayerVehcleStatDictionary = null;
	/// <summary>
	/// Never calls Init, so it is null until Init(node) has run.
	/// </summary>
	public Dictionary<string, PlayerVehicleStats> PlayerVehcleStatDictionary {
		get {
			return m_PlayerVehcleStatDictionary;
		}
	}

	private Dictionary<int, ItemInfo> m_ItemInfoDictionary = null;
	public Dictionary<int, ItemInfo> ItemInfoDicactionary {
		get {
			if (m_ItemInfoDictionary == null)
				Init ();
			return m_ItemInfoDictionary;
		}
	}

	private List<Payment> m_PaymentList = null;
	public  List<Payment> PaymentList {
		get {
			if (m_PaymentList == null)
				Init ();
			return m_PaymentList;
		}
	}

	private List<Attendance> m_AttendanceList = null;
	public  List<Attendance> AttendanceList {
		get {
			if (m_AttendanceList == null)
				Init ();
			return m_AttendanceList;
		}
	}

	/// <summary>
	/// Keyed by the first field of each drop row; private, read only through GetDropItem.
	/// </summary>
	private Dictionary<int, DropItemProbability> m_DropItemProbabilityDictionary = null;
	private Dictionary<int, DropItemProbability> DropItemProbabilityDictionary {
		get {
			if (m_DropItemProbabilityDictionary == null)
				Init ();
			return m_DropItemProbabilityDictionary;
		}
	}

	/// <summary>
	/// Length per stage, with index 0 holding stage 1. Its count becomes StaticData.MaxStage.
	/// </summary>
	private List<float> m_StageLength;
	public  List<float> StageLength {
		get { 
			if (m_StageLength == null)
				Init ();
			return m_StageLength;
		}
	}

	private Dictionary<int, UserLevelData> m_LevelDictionary = null;
	public Dictionary<int, UserLevelData> LevelDictionaty {
		get {
			if (m_LevelDictionary == null)
				Init ();
			return m_LevelDictionary;
		}
	}

	private List<RankReward> m_RankRewardList = null;
	public List<RankReward> RankRewardList {
		get {
			if (m_RankRewardList == null)
				Init ();
			return m_RankRewardList;
		}
	}

	private List<TutorialInfo> m_TutorialInfoList = null;
	/// <summary>
	/// Unlike the JSON tables, this is built on first access from the tutorial resource file
	/// through InitTutorial.
	/// </summary>
	public List<TutorialInfo> TutorialInfoList {
		get {
			if (m_TutorialInfoList == null)
				InitTutorial ();
			return m_TutorialInfoList;
		}
	}

	/// <summary>
	/// Does nothing when parentNode is null. Otherwise it rebuilds every table as a new instance,
	/// so calling it again replaces earlier data rather than merging into it.
	/// </summary>
	public void Init(JSONNode parentNode = null)
	{
		//GameData
		if (parentNode == null)
			return;

		//결재 테이블 
		JSONNode _payTable = parentNode ["static_tbl_payment"];
		SetPaymentInfo(_payTable);

		//출첵 정보
		JSONNode _atdTable = parentNode["static_tbl_attendance"];
		SetAttendanceInfo(_atdTable);

		//Item
		JSONNode _itemTable = parentNode ["static_tbl_item"];
		SetItemInfo(_itemTable);

		//캐릭터 스탯 정보
		JSONNode characterTable = parentNode ["static_tbl_character"];
		SetPlayerStats (characterTable);

		//캐릭터 무기 정보
		JSONNode weaponTable = parentNode ["static_tbl_weapon"];
		SetWeaponInfo (weaponTable);

		//탈것
		JSONNode vehicleTable = parentNode ["static_our_force_vehicle"];
		SetVehicle (vehicleTable);

		//보스 정보
		JSONNode bossTable = parentNode ["static_tbl_boss"];
		SetBossStats (bossTable);

		//적 스텟 정보
		JSONNode enemyTable = parentNode ["static_tbl_enemy"];
		SetEnemyStats (enemyTable);

		//아이템 드랍 정보
		JSONNode dropItemTable = parentNode ["static_tbl_enemy_probability"];
		SetDropItemProbability (dropItemTable);

		//적 스폰 정보
		SetStageEnemySpawnInfo ();

		//레벨 정보
		JSONNode levelTable = parentNode ["static_tbl_level"];
		SetLevelInfo(levelTable);

		//레벨 랭크 보상 정보
		JSONNode rankTable = parentNode["static_tbl_rankreward"];
		SetRankReward(rankTable);

		//인게임 상수 정보
		JSONNode configInGameTable = parentNode ["config_InGame"];
		StaticData.MapMoveSpeed = configInGameTable ["MapMoveSpeed"].AsFloat;
		// For example, an addUpperPos of 2 gives (0, 2, 0).
		StaticData.addUpperPos = Vector3.up * configInGameTable ["addUpperPos"].AsFloat;

		// The setting must hold at least three values, or the indexing on the next line throws
		// ArgumentOutOfRangeException.
		List<float> airUnitsBasePos = Utility.GetSplit<float> (configInGameTable ["AirUnitsBasePos"].Value);
		StaticData.AirUnitsBasePos = new Vector3 (airUnitsBasePos [0], airUnitsBasePos [1], airUnitsBasePos [2]);

		StaticData.EventWeaponTime = configInGameTable ["EventWeaponTime"].AsFloat;
		StaticData.VechicleTime = configInGameTable ["VechicleTime"].AsFloat;
		StaticData.BounsScale = configInGameTable ["BounsScale"].AsFloat;
		StaticData.MaxStage = m_StageLength.Count;
		StaticData.MaxUpgrade = configInGameTable ["MaxUpgrade"].AsInt;
		StaticData.DashTransferCoefficient = configInGameTable ["DashTransferCoefficient"].AsFloat;
		StaticData.MAXPosX = configInGameTable ["MAXPosX"].AsFloat;
		StaticData.MinViewPosZ = configInGameTable ["MinViewPosZ"].AsFloat;
		StaticData.VehicleExplosionDamage = configInGameTable ["VehicleExplosionDamage"].AsFloat;
		StaticData.VehicleExplosionRange = configInGameTable ["VehicleExplosionRange"].AsFloat;
		StaticData.VehiclesStartFireEvent = configInGameTable ["VehiclesStartFireEvent"].AsFloat;
		StaticData.VehiclesFireInterval = configInGameTable ["VehiclesFireInterval"].AsFloat;
		StaticData.NextStageRecoveryHP = configInGameTable ["NextStageRecoveryHP"].AsFloat;
		StaticData.TipCount = configInGameTable ["TipCount"].AsUInt;
		StaticData.continueCoin = configInGameTable ["continueCoin"].AsUInt;
		StaticData.InvincibilityTime = configInGameTable ["InvincibilityTime"].AsFloat;
		StaticData.EventMoveSpeed = configInGameTable ["EventMoveSpeed"].AsFloat;
		StaticData.ItemAcceleration = configInGameTable ["ItemAcceleration"].AsFloat;
		StaticData.bulletChargeTime = configInGameTable ["bulletChargeTime"].AsInt;
		StaticData.AddBounsExpDistanceNear = configInGameTable ["AddBounsExpDistanceNear"].AsFloat;
		StaticData.AddBounsExpDistanceFar = configInGameTable ["AddBounsExpDistanceFar"].AsFloat;
		// Runs last, after every StaticData value above, bulletChargeTime included, has been set.
		PlayerInfoManager.Instance.CheckAndStartBulletCharge ();
	}

	#region Set Data method
	/// <summary>
	/// Builds a fresh dictionary into the caller's field through ref, with one T per row keyed by
	/// the row's second field (node[1]). A repeated key makes Add throw, and the field keeps the
	/// partly filled dictionary.
	/// </summary>
	void SetCharacterStats<T>(ref Dictionary<string, T> dic, JSONNode parentNode) where T : CharacterStats, new (){
		dic = new Dictionary<string, T> ();
		for (int i = 0, length = parentNode.Count; i < length; i++) {
			JSONNode node = parentNode [i];
			T info = new T ();
			info.SetData (node);
			dic.Add (node[1], info);
		}
	}

	void SetPlayerStats(JSONNode parentNode)
	{
		SetCharacterStats<PlayerCharacterStats> (ref m_PlayerStatsDictionary, parentNode);
	}

	void SetEnemyStats(JSONNode parentNode)
	{
		SetCharacterStats<EnemyCharacterStats> (ref m_EnemyStatsDictionary, parentNode);
	}

	/// <summary>
	/// Groups rows by their "Stage" value, then by the BossType that SetData parses into info.type.
	/// Two rows with the same stage and type make Add throw.
	/// </summary>
	void SetBossStats(JSONNode parentNode)
	{
		m_BossStatsDictionary = new Dictionary<string, Dictionary<BossType, BossCharacterStats>> ();
		for (int i = 0, length = parentNode.Count; i < length; i++) {
			JSONNode node = parentNode [i];
			string stageName = node ["Stage"].Value;
			if (!m_BossStatsDictionary.ContainsKey (stageName)) {
				m_BossStatsDictionary.Add (stageName, new Dictionary<BossType, BossCharacterStats> ());
			}
			BossCharacterStats info = new BossCharacterStats ();
			info.SetData (node);
			m_BossStatsDictionary [stageName].Add (info.type, info);
		}
	}

	/// <summary>
	/// Each text asset under the spawn path is one stage: file index i becomes stage i + 1, so the
	/// order in which the files are returned fixes stage numbering. For each stage it stores Len,
	/// the enemy spawns and the item spawns.
	/// </summary>
	void SetStageEnemySpawnInfo()
	{
		m_StageEnemySpawnInfoDictionary = new Dictionary<int, List<StageEnemySpawnInfo>>();
		m_StageItemSpawnInfoDictionary = new Dictionary<int, List<StageItemSpawnInfo>>();
		m_StageLength = new List<float> ();
		TextAsset[] files = Utility.ResourcesLoadALL<TextAsset> (ResourcesPath.StageEnemySpawnTablePath);
		for (int i = 0; i < files.Length; i++) {
			JSONNode node = JSON.Parse (files [i]);

			int stage = i + 1;

			// Len is read as an int and then stored as a float.
			m_StageLength.Add (node ["Len"].AsInt);

			List<StageEnemySpawnInfo> enemySpawnList = new List<StageEnemySpawnInfo> ();
			for (int j = 0; j < node ["Spawn"].Count; j++) {
				enemySpawnList.Add (new StageEnemySpawnInfo (node ["Spawn"] [j]));
			}
			// Null entries go first and the rest ascend by Meter; for example, meters 300, 50 and
			// 120 become 50, 120, 300. List.Sort is not stable, so entries with equal meters may
			// swap.
			enemySpawnList.Sort (delegate(StageEnemySpawnInfo a, StageEnemySpawnInfo b) {
                if (a==null)
                {
                    return -1;
                }
                if (b == null)
                {
                    return 1;
                }
                return a.Meter.CompareTo(b.Meter);
			});
			m_StageEnemySpawnInfoDictionary.Add (stage, enemySpawnList);

			List<StageItemSpawnInfo> itemSpawnList = new List<StageItemSpawnInfo> ();
			for (int j = 0; j < node ["item"].Count; j++) {
				itemSpawnList.Add (new StageItemSpawnInfo (node ["item"] [j]));
			}
			itemSpawnList.Sort (delegate(StageItemSpawnInfo a, StageItemSpawnInfo b) {
                if (a==null)
                {
                    return -1;
                }
                if (b == null)
                {
                    return 1;
                }
                return a.Meter.CompareTo(b.Meter);
			});
			m_StageItemSpawnInfoDictionary.Add (stage, itemSpawnList);

		}
	}

	/// <summary>
	/// Each row goes into two maps: idx to stats, and equipCharacter to (weapon Name to idx). A
	/// repeated idx, or a repeated weapon name for one character, makes Add throw.
	/// </summary>
	void SetWeaponInfo(JSONNode parentNode)
	{
		m_PlayerWeaponDictionary = new Dictionary<int, PlayerWeaponStats> ();
		m_ConvertPlayerWeaponDictionary = new Dictionary<string, Dictionary<string, int>>();
		for (int i = 0, length = parentNode.Count; i < length; i++) {
			JSONNode node = parentNode [i];
			string charactorName = node ["equipCharacter"].Value;
			if(!m_ConvertPlayerWeaponDictionary.ContainsKey(charactorName))
			{
				m_ConvertPlayerWeaponDictionary.Add(charactorName, new Dictionary<string, int>());
			}
			PlayerWeaponStats info = new PlayerWeaponStats (node);
			m_PlayerWeaponDictionary.Add (info.idx, info);
			// Uses Name from the parsed stats, not a raw field of the row.
			m_ConvertPlayerWeaponDictionary [charactorName].Add (info.Name, info.idx);
		}
	}

	void SetVehicle(JSONNode parentNode)
	{
		m_PlayerVehcleStatDictionary = new Dictionary<string, PlayerVehicleStats> ();
		for (int i = 0, length = parentNode.Count; i < length; i++) {
			JSONNode node = parentNode [i];
			PlayerVehicleStats info = new PlayerVehicleStats ();
			info.SetData (node);
			m_PlayerVehcleStatDictionary.Add (node ["name"].Value, info);
		}
	}

	/// <summary>
	/// A row that fails to parse or repeats an idx is logged and skipped, so the rest of the item
	/// table still loads.
	/// </summary>
	void SetItemInfo(JSONNode parentNode)
	{
		m_ItemInfoDictionary = new Dictionary<int, ItemInfo> ();
		for (int i = 0, length = parentNode.Count; i < length; i++) {
			try
			{
				JSONNode node = parentNode[i];
				ItemInfo info = new ItemInfo().setItemInfo(node);
				m_ItemInfoDictionary.Add(info.idx, info);
			}
			catch
			{
				Debug.Log(parentNode[i]);
			}
		}
	}

	/// <summary>
	/// The payment and attendance lists keep the rows in table order.
	/// </summary>
	void SetPaymentInfo(JSONNode parentNode)
	{
		m_PaymentList = new List<Payment> ();
		for (int i = 0, length = parentNode.Count; i < length; i++) {
			JSONNode node = parentNode [i];
			m_PaymentList.Add (new Payment().SetData(node));
		}
	}

	void SetAttendanceInfo(JSONNode parentNode)
	{
		m_AttendanceList = new List<Attendance> ();
		for (int i = 0, length = parentNode.Count; i < length; i++) {
			JSONNode node = parentNode [i];
			m_AttendanceList.Add (new Attendance().SetData(node));
		}
	}

	void SetDropItemProbability(JSONNode parentNode)
	{
		m_DropItemProbabilityDictionary = new Dictionary<int, DropItemProbability> ();
		for (int i = 0, length = parentNode.Count; i < length; i++) {
			JSONNode node = parentNode [i];
			// The key comes from the row's first field.
			m_DropItemProbabilityDictionary.Add (node[0].AsInt, new DropItemProbability ().SetDropItemProbability (node));
		}
	}

	void SetLevelInfo(JSONNode parentNode)
	{
		m_LevelDictionary = new Dictionary<int, UserLevelData>();
		for (int i = 0, length = parentNode.Count; i < length; i++) {
			var node = parentNode [i];
			// Keyed by the row's "level" field; a repeated level makes Add throw.
			m_LevelDictionary.Add (node["level"].AsInt, new UserLevelData (node));
		}
	}

	void SetRankReward(JSONNode parentNode)
	{
		m_RankRewardList = new List<RankReward>();
		for (int i = 0, length = parentNode.Count; i < length; i++) {
			var node = parentNode [i];
			m_RankRewardList.Add(new RankReward (node));
		}
	}

	/// <summary>
	/// Parses the tutorial resource; each top-level child becomes one TutorialInfo, in file order.
	/// </summary>
	void InitTutorial()
	{
		m_TutorialInfoList = new List<TutorialInfo> ();

		var node = JSON.Parse(Utility.ResourcesLoad<TextAsset>(ResourcesPath.TutorialTablePath));

		for (int i = 0, length = node.Count; i < length; i++) {
			var child = node [i];
			m_TutorialInfoList.Add (new TutorialInfo (child));
		}
	}
	#endregion

	#region GET CLASS METHOD

	/// <summary>
	/// Returns true when a lookup must be skipped: the key is null or empty, or the dictionary is
	/// null, empty or lacks the key. Callers return null or 0 on true.
	/// </summary>
	bool CheckKey(string name, IDictionary dic)
	{
		return (string.IsNullOrEmpty (name) || name.Length < 1 || dic == null || dic.Count == 0 || !dic.Contains (name));
	}

	bool CheckKey(int key, IDictionary dic)
	{
		return (dic == null || dic.Count == 0 || !dic.Contains (key));
	}

	/// <summary>
	/// 캐릭터 기본 스탯을 가져옵니다.
	/// </summary>
	/// <returns>The player character stats.</returns>
	public PlayerCharacterStats GetPlayerCharacterStats(PlayerCharacterType type)
	{
		return GetPlayerCharacterStats (type.ToString ());
	}

	public PlayerCharacterStats GetPlayerCharacterStats(string name)
	{
		// Checks the field directly, then reads through the property; a null table makes CheckKey
		// return true, so the result is null.
		if (CheckKey (name, m_PlayerStatsDictionary))
			return null;
		return PlayerStatsDictionary [name];
	}

	public EnemyCharacterStats GetEnemyCharacterStats(string name)
	{
		// Strips "(Clone)", which Unity appends to instantiated object names; for example,
		// "Soldier(Clone)" becomes "Soldier". A null name throws here.
		name = name.Replace ("(Clone)", string.Empty);
		if (CheckKey (name, EnemyStatsDictionary))
			return null;
		return EnemyStatsDictionary [name];
	}

	public BossCharacterStats GetBossCharacterStats(int stage, BossType _type)
	{
		// For example, stage 3 becomes "Stage3", which must match the boss table's Stage column.
		// An unknown stage or type gives null.
		string stageName = string.Format ("Stage{0}", stage);
		if (CheckKey (stageName, BossStatsDictionary))
			return null;

		return BossStatsDictionary [stageName].ContainsKey (_type) ? BossStatsDictionary [stageName] [_type] : null;
	}

	/// <summary>
	/// 캐릭터 무기 개수
	/// </summary>
	/// <param name="characterName">Character name.</param>
	public int PlayerWeaponCount(PlayerCharacterType characterName)
	{
		return PlayerWeaponCount (characterName.ToString ());
	}

	public int PlayerWeaponCount(string characterName)
	{
		if (CheckKey (characterName, m_ConvertPlayerWeaponDictionary))
			return 0;
		return m_ConvertPlayerWeaponDictionary [characterName].Count;
	}

	public int PlayerFirstWeapon(PlayerCharacterType characterName)
	{
		return PlayerFirstWeapon (characterName.ToString ());
	}

	public int PlayerFirstWeapon(string characterName)
	{
		// Returns the idx of the first entry the inner dictionary enumerates, which is not
		// necessarily the lowest idx. An unknown character gives 0.
		if (CheckKey (characterName, m_ConvertPlayerWeaponDictionary))
			return 0;

		Dictionary<string, int> dic = m_ConvertPlayerWeaponDictionary [characterName];
		var nameTable = dic.GetEnumerator();
		nameTable.MoveNext();

		return nameTable.Current.Value;
	}

	/// <summary>
	/// 참조 이름으로 관리
	/// </summary>
	/// <returns>The pleyer wepon info.</returns>
	/// <param name="characterName">Charactor name.</param>
	/// <param name="weponName">Wepon name.</param>
	public PlayerWeaponStats GetPlayerWeponInfo(string characterName, string weponName)
	{
		// Resolves the weapon name to its idx for this character, then delegates to the idx
		// overload.
		if (CheckKey (characterName, m_ConvertPlayerWeaponDictionary))
			return null;
		if (CheckKey (weponName, m_ConvertPlayerWeaponDictionary[characterName]))
			return null;

		return GetPlayerWeponInfo (m_ConvertPlayerWeaponDictionary [characterName] [weponName]);
	}

	/// <summary>
	/// 서버 연결 방식
	/// </summary>
	/// <returns>The pleyer wepon info.</returns>
	/// <param name="idx">Index.</param>
	public PlayerWeaponStats GetPlayerWeponInfo(int idx)
	{
		if (PlayerWeaponDictionary == null || PlayerWeaponDictionary.Count == 0
			|| !PlayerWeaponDictionary.ContainsKey (idx))
			return null;
		return PlayerWeaponDictionary [idx];
	}

	public PlayerVehicleStats GetPlayerVehicleInfo(string vehicleName)
	{
		vehicleName = vehicleName.Replace ("(Clone)", string.Empty);
		// Strips "(Clone)" the same way as GetEnemyCharacterStats, so instantiated vehicles
		// resolve to their table name.
		if (CheckKey (vehicleName, PlayerVehcleStatDictionary))
			return null;
		return PlayerVehcleStatDictionary [vehicleName];
	}

	/// <summary>
	/// 아이템 정보 (멀티 차후 적용)
	/// </summary>
	/// <returns>The item info.</returns>
	/// <param name="idx">Index.</param>
	public ItemInfo? GetItemInfo(int idx)
	{
		if (ItemInfoDicactionary == null || ItemInfoDicactionary.Count == 0 || !ItemInfoDicactionary.ContainsKey(idx))
			return null;
		return ItemInfoDicactionary [idx];
	}

	public ItemInfo? GetItemInfo(string name)
	{
		// Tries a substring match on the full name first. On a miss it retries with the part after
		// the first '_'; for example, "Item_Bomb" becomes "Bomb". With no '_', IndexOf gives -1,
		// so the whole name is tried again.
		ItemInfo? result = GetItemInfoFind (name);
		if(result == null) result = GetItemInfoFind(name.Substring(name.IndexOf('_')+1));
		return result;
	}

	ItemInfo? GetItemInfoFind(string name)
	{
		// Returns the first item, in dictionary enumeration order, whose Name contains the text,
		// so a short text can match a longer name and an empty text matches the first item.
		foreach (ItemInfo info in ItemInfoDicactionary.Values) {
			if (info.Name.Contains (name))
				return info;
		}
		return null;
	}

	/// <summary>
	/// 적 처치시 무언가 드랍할게 있는지 체크
	/// </summary>
	/// <returns>The drop item.</returns>
	/// <param name="idx">Index.</param>
	public string GetDropItem(int idx)
	{
		// Requires a loaded item table and idx in the drop table; the drop row's GetItem chooses
		// the returned value.
		if (ItemInfoDicactionary == null || ItemInfoDicactionary.Count == 0 || !DropItemProbabilityDictionary.ContainsKey(idx))
			return null;
		return DropItemProbabilityDictionary [idx].GetItem ();
	}

	/// <summary>
	/// 스테이지 데이터 
	/// </summary>
	/// <returns>The stage enemy spawn info.</returns>
	/// <param name="stage">Stage.</param>
	public List<StageEnemySpawnInfo> GetStageEnemySpawnInfo(int stage)
	{
		// Stage numbers start at 1, as built in SetStageEnemySpawnInfo.
		if (CheckKey (stage, StageEnemySpawnInfoDictionary))
			return null;

		return StageEnemySpawnInfoDictionary[stage];
	}

	public List<StageItemSpawnInfo> GetStageItemSpawnInfo(int stage)
	{
		if (CheckKey (stage, StageItemSpawnInfoDictionary))
			return null;

		return StageItemSpawnInfoDictionary[stage];
	}

	public UserLevelData GetLevelData(int level)
	{
		// Keyed by the level number from the "level" column.
		if (CheckKey (level, LevelDictionaty))
			return null;
		return LevelDictionaty [level];
	}

	#endregion
}
