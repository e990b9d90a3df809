/*
 * Wraps each server call as a query-string GET request and runs it as a coroutine. It parses the
 * JSON reply and hands its retCode and node to a per-request callback. Public methods such as
 * Login, BuyItem or GameStart build the URL from PlayerInfoManager fields and pick a private
 * callback. The callbacks treat retCode 1 as success, show popups for known negative codes, and
 * otherwise update player data and UI panels. Some flows chain: GetDBData leads to GetRank, and
 * ChargeBullet can lead to GameStart. GameStart stores a play key that ContinueGame and GameEnd
 * send back.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using SimpleJSON;
using System;
using System.Collections.Generic;

public class NetworkManager : SingletonObject<NetworkManager>
{
	#region Network Value0
	private const string m_strNetworkAddress = "http://203.0.113.10/phpDaemon/X-team/{0}"; // 서버주소
	private const string m_strVersionkey = "version";

	/// <summary>
	/// Set from retGamePlayKey when a game start succeeds; ContinueGame and GameEnd send it, so
	/// they rely on a successful GameStart first.
	/// </summary>
	private string m_strGameKey;
	private string m_strPublicKey;

	[HideInInspector]
	public bool IsNotNetworkPlay { private set; get; }
	/// <summary>
	/// The device's unique identifier serves as the user ID sent at login.
	/// </summary>
	private string CreateID
	{
		get
		{
			return SystemInfo.deviceUniqueIdentifier;
		}
	}

	#endregion

	#region BeforeSendMessage

	/// <summary>
	/// Record of the most recent request, overwritten on every StartSendNetworkMessage call.
	/// </summary>
	private string m_beforeUrl;
	private Action<int,JSONNode> m_beforeAction;
	private bool m_isBeforeFailPopUP;

	private void StartSendNetworkMessage(string strUrl, Action<int, JSONNode> endAction, bool isBaseFailPopUP = true)
	{
		m_beforeUrl = strUrl;
		m_beforeAction = endAction;
		m_isBeforeFailPopUP = isBaseFailPopUP;
		// The page path is substituted into {0} of the base address; when the GAME_SERVER_URL
		// environment variable is set it replaces the built-in address and needs its own {0} for
		// the path to appear.
		StartCoroutine(SendNetworkMessage(string.Format(Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? m_strNetworkAddress, strUrl), endAction, isBaseFailPopUP));
	}

	#endregion

	#region Receive
	/// <summary>
	/// Each coroutine carries its own callback, so several requests can be in flight and their
	/// replies arrive in any order.
	/// </summary>
	private IEnumerator SendNetworkMessage(string strUrl, Action<int, JSONNode> endAction, bool isBaseFailPopUP = true)
	{
		Log(strUrl, false);
		WWW www = new WWW(strUrl);
		yield return www;
		// Only transport errors reach the popup branch; a reply without error is parsed and
		// filtered by CommonErrorCheck before the callback runs.
		if (www.error == null) {
			Log(www.text, false);
			JSONNode node = JSON.Parse(www.text);

			int retCode = node["retCode"].AsInt;
			Log(retCode, false);
			if (CommonErrorCheck(retCode))
			{
				endAction.Invoke(retCode, node);
			}
		}
		else if (isBaseFailPopUP)
			FailPopUP();
	}
	#endregion
	#region ErrorCheck

	private void FailPopUP()
	{
		Utility.MessagePopUp("ServerConnectionFail");
	}

	/// <summary>
	/// Returns false after a popup for codes 0, 3, 4 and 5, which stops the callback; every other
	/// code, negative ones included, passes through to the request's handler.
	/// </summary>
	private bool CommonErrorCheck(int retCode)
	{
		switch (retCode)
		{
			case 0:
			case 5:
				Utility.MessagePopUp(string.Empty);
				return false;
			case 3:
				Utility.MessagePopUp(string.Empty);
				return false;
			case 4:
				Utility.MessagePopUp(string.Empty);
				return false;
		}
		return true;
	}

	#endregion

	#region Debug
	public void Log(object str, int type = 0)
	{
		Log(str, true, type);
	}

	private void Log(object str, bool send, int type = 0)
	{
	}
	#endregion



	public void Login()
	{
		// The Windows editor reports itself as Android to the server; the stored version defaults
		// to 1.0.0 before the first login, and the device identifier is sent as both user ID and
		// push ID.
		StartSendNetworkMessage(string.Format("getLoginPage.php?userID={0}&platform={1}&appVersion={2}&pushID={3}",
			CreateID, Application.platform==RuntimePlatform.WindowsEditor ? RuntimePlatform.Android : Application.platform, PlayerPrefs.GetString(m_strVersionkey, "1.0.0"),
			SystemInfo.deviceUniqueIdentifier), LoginEnd);
	}

	private void LoginEnd(int retCode, JSONNode parentNode)
	{
		bool isOpen = false;
		// Code 1 keeps going with no popup; 2 and -2 open the nickname popup; any other code fails
		// without touching player data.
		switch (retCode)
		{
			case 1:
				break;
			case -2:
			case 2:
				isOpen = PopupNickname.OpenPanel();
				break;
			default:
				FailPopUP();
				return;
		}
		// An empty nickname opens the popup even on code 1, so an account without a name is
		// prompted again.
		if (parentNode["nickName"].Value.Length < 1)
		{
			isOpen = PopupNickname.OpenPanel();
		}
		PlayerInfoManager.Instance.InitData(parentNode);
		// The version from the reply is saved so the next login sends it.
		PlayerPrefs.SetString(m_strVersionkey, parentNode["retVersion"].Value);
		// When the nickname popup was opened the flow waits for SignUp; otherwise it advances
		// straight away.
		if (isOpen) return;
		PopupNickname.Instace.NextStep();
	}

	public void SignUp(string nickName)
	{
		PlayerInfoManager user = PlayerInfoManager.Instance;
		// The nickname is set locally before the server replies, and is URL-escaped as UTF-8 so
		// non-ASCII names survive the query string.
		user.SetNickName(nickName);
		StartSendNetworkMessage(string.Format("changeNickNamePage.php?userIdx={0}&nickName={1}&lastLoginUDID={2}", user.UserIdx,
			WWW.EscapeURL(nickName, Encoding.UTF8), user.LastLoginUDID), SignUpEnd);
	}

	private void SignUpEnd(int retCode, JSONNode parentNode)
	{
		switch (retCode)
		{
			case 1:
				break;
			// A taken name returns before NextStep, so the flow does not advance.
			case -4:
				Utility.MessagePopUp("SameNickName");
				return;
			default:
				FailPopUP();
				return;
		}
		PopupNickname.Instace.NextStep();
	}

	public void GetDBData()
	{
		StartSendNetworkMessage(string.Format("getStaticGameDataPage.php"), GetDBDataSuccess);
	}

	private void GetDBDataSuccess(int retCode, JSONNode parentNode)
	{
		switch (retCode)
		{
			case 1:
				break;
			default:
				FailPopUP();
				return;
		}
		// Static data is loaded first, then rankings are requested; GetRankSuccess finishes the
		// login sequence.
		DataManager.Instance.Init(parentNode);
		GetRank();
	}

	public void GetRank()
	{
		StartSendNetworkMessage(string.Format("getRankingPage.php?userIdx={0}", PlayerInfoManager.Instance.UserIdx), GetRankSuccess);
	}

	private void GetRankSuccess(int retCode, JSONNode parentNode)
	{
		switch (retCode)
		{
			case 1:
				break;
			default:
				FailPopUP();
				return;
		}
		RankManager.Instance.Init(parentNode);

		//스타트 화면 처리 // 로그인 완료 후
		if (PlayerInfoManager.Instance.CharacterCount > 0)
		{
			Application.LoadLevel("UI");
		}
		else
		{
			UIManager.Instance.OpenPanel(UIKey.LobbyUIKey_SelectCharacter);
		}
	}

	public void SelectCharacter(int charIdx)
	{
		PlayerInfoManager user = PlayerInfoManager.Instance;
		StartSendNetworkMessage(string.Format("selectCharacterPage.php?userIdx={0}&lastLoginUDID={1}&charidx={2}", user.UserIdx, user.LastLoginUDID, charIdx), SelectCharResult);
	}

	private void SelectCharResult(int retCode, JSONNode parentNode)
	{
		switch (retCode)
		{
			case 1:
				break;
			default:
				FailPopUP();
				return;
		}
		PlayerInfoManager user = PlayerInfoManager.Instance;
		// The chosen character is added and set as the ranking character, and its starting weapon
		// from baseItem is granted too.
		int charidx = parentNode["itemIdx"].AsInt;
		user.AddChar(charidx); // 캐릭터 추가 및 정보 업데이트
		user.SetRankChar(charidx);

		user.AddWeapon(parentNode["baseItem"]["itemIdx"].AsInt);

		UIManager.Instance.Clear();
		Application.LoadLevel("UI");
	}

	public void StartGamble(int idx)
	{
		PlayerInfoManager user = PlayerInfoManager.Instance;
		StartSendNetworkMessage(string.Format("getGambleItemPage.php?userIdx={0}&lastLoginUDID={1}&idx={2}",user.UserIdx, user.LastLoginUDID, idx) , ResultGamble);
	}

	private void ResultGamble(int retCode, JSONNode parentNode)
	{
		switch (retCode)
		{
			case 1:
				break;
			case -17:
				Utility.ConfirmationPopUp("lackLupy");
				return;
			default:
				FailPopUP();
				return;
		}
		PlayerInfoManager user = PlayerInfoManager.Instance;
		// restValue is the remaining lupy after the gamble, and retAmount is the item's new total.
		user.lupy = parentNode["restValue"].AsUInt;
		int itemidx = parentNode["itemIdx"].AsInt;
		user.SetItemCount(itemidx, parentNode["retAmount"].AsInt);
		LobbyManager.Instance.shopPanel.UpdateItemCount();
		LobbyManager.Instance.UpdateInfoPanel();
		BasePanel panel = UIManager.Instance.GetPanel(UIKey.LobbyUIKey_SlotPopUpPanel);
		if (panel == null) return;
		// With DontRequireReceiver, a panel lacking a ShowResult method just ignores the message.
		panel.SendMessage("ShowResult", itemidx, SendMessageOptions.DontRequireReceiver);
	}
	public void BuyItem(int itemidx, int type, bool isLupy,int count = 1)
	{
		PlayerInfoManager user = PlayerInfoManager.Instance;
		// encodeData is sent empty; buyType picks lupy or coin payment.
		StartSendNetworkMessage(string.Format("buyStorePage.php?userIdx={0}&lastLoginUDID={1}&itemIdx={2}&actionType={3}&encodeData={4}&buyType={5}&count={6}"
			,user.UserIdx, user.LastLoginUDID, itemidx, type, string.Empty,
			 (isLupy ? (int)BuyType.LupyBuy : (int)BuyType.CoinBuy), count),BuyItemEnd);
	}

	private void BuyItemEnd(int retCode, JSONNode parentNode)
	{
		// A scene whose name contains UI counts as the lobby; there shortages show confirmations,
		// in game plain messages.
		bool isLobby = Application.loadedLevelName.Contains("UI");
		switch (retCode)
		{
			case 1:
				break;
			case -6:
				if (isLobby)
				{
					Utility.ConfirmationPopUp("LackCoin");
				}
				else
					Utility.MessagePopUp("LackCoin");
				return;
			case -17:
				if (isLobby)
				{
					Utility.ConfirmationPopUp("lackLupy");
				}
				else
					Utility.MessagePopUp("lackLupy");
				return;
			case -18:
				Utility.MessagePopUp("PossessionItem");
				return;
			default:
				FailPopUP();
				return;
		}
		PlayerInfoManager user = PlayerInfoManager.Instance;
		// The reply's buyType decides whether restValue replaces coin or lupy.
		SetRestMoney(parentNode, user);

		string message = Localization.Get("GetItem");
		int idx = parentNode["itemIdx"].AsInt;
		// 3002 is an item, 3003 a weapon, 3004 a character; the localized GetItem text is the
		// format that receives the gained-item text.
		switch (parentNode["actionType"].AsInt)
		{
			case 3002://item
				ItemInfo? itemInfo = DataManager.Instance.GetItemInfo(idx);
				// An unknown item index ends the handler with no popup and no UpdateBuy command.
				if (!itemInfo.HasValue) return;
				ItemInfo item = itemInfo.Value;
				uint count = parentNode["retAmount"].AsUInt;
				if (item.ShopNum == ShopType.Coin)
				{
					// retAmount is the new total, so the gain is new minus old; e.g. holding 500
					// and receiving 700 shows 200.
					uint add = count - user.coin;
					user.coin = count;
					message = string.Format(message, string.Format(Localization.Get("Count"), string.Format("{0} {1}", Localization.Get("Gold"), add)));
				}else if(item.ShopNum == ShopType.Bullet)
				{
					uint add = count - user.m_usCurrentBulletCount;
					user.m_usCurrentBulletCount = (ushort)count;
					message = string.Format(message, string.Format(Localization.Get("Count"), string.Format("{0} {1}", Localization.Get("Bullet"), add)));
				}
				else
				{
					int itemidx = parentNode["itemIdx"].AsInt;
					// In game, uses of this item in the current run are subtracted from the server
					// total; e.g. total 5 with 2 used stores 3. The active-list index matches the
					// UseItemCount slot.
					if (!isLobby)
					{
						List<int> activeItemList = user.equipActiveItemList;
						for (int j = 0; j < activeItemList.Count; j++)
						{
							if (activeItemList[j] == itemidx)
							{
								count = (uint)(count - SingletonObject<InGameManager>.Instance.UseItemCount[j]);
								break;
							}
						}
					}
					int restValue = user.SetItemCount(itemidx, (int)count);
					message = string.Format(message, string.Format(Localization.Get("Count"), string.Format("{0} {1}", Localization.Get(item.Name), restValue)));
				}
				if (isLobby)
				{
					LobbyManager.Instance.basicInfo.UpdateInfo();
				}
				break;
			case 3003://weapon
				user.AddWeapon(idx);

				PlayerWeaponStats stat = DataManager.Instance.GetPlayerWeponInfo(idx);
				message = string.Format(message, Localization.Get(stat.Name));

				break;
			case 3004://char
				user.AddChar(idx);

				user.AddWeapon(parentNode["baseItem"]["itemIdx"].AsInt);

				PlayerCharacterStats charStat = DataManager.Instance.GetPlayerCharacterStats((PlayerCharacterType)idx);
				message = string.Format(message, string.Format(charStat.Name));
				break;
		}

		// Runs the UpdateBuy command before the result dialog opens.
		StringCommandManager.Instance.Execute(CommandKey.UpdateBuy);

		BasePanel resultPanel = UIManager.Instance.OpenPanel(UIKey.CommonUIKey_DialogPopUpPanel);
		if (resultPanel == null) return;
		SingletonObject<SoundManager>.Instance.PlayFX("Store");
		resultPanel.SendMessage("SetText", message, SendMessageOptions.DontRequireReceiver);
	}

	public void Upgrade(bool isChar, int idx, int upgradeType, bool isLupy, int count)
	{
		PlayerInfoManager user = PlayerInfoManager.Instance;
		// Double braces survive the first Format as single placeholders, so the page name is
		// filled first and the query values second.
		string url = string.Format("{0}.php?userIdx={{0}}&lastLoginUDID={{1}}&idx={{2}}&upgradeType={{3}}&buyType={{4}}&count={{5}}", isChar ? "upgradeCharPage" : "upgradeWeaponPage");
		Action<int, JSONNode> action = isChar ? new Action<int, JSONNode>(CharUpgradeEnd) : new Action<int, JSONNode>(WeaponUpgradeEnd);
		StartSendNetworkMessage(string.Format(url, user.UserIdx, user.LastLoginUDID, idx, upgradeType, isLupy ? (int)BuyType.LupyBuy : (int)BuyType.CoinBuy, count),
			action);
	}

	private void CharUpgradeEnd(int retCode, JSONNode parentNode)
	{
		switch (retCode)
		{
			case 1:
				break;
			case -6:
				Utility.ConfirmationPopUp("LackCoin");
				return;
			case -17:
				Utility.ConfirmationPopUp("lackLupy");
				return;
			case -18:
				Utility.MessagePopUp("PossessionItem");
				return;
			default:
				FailPopUP();
				return;
		}
		PlayerInfoManager user = PlayerInfoManager.Instance;
		SetRestMoney(parentNode, user);

		CharData charData = user.GetCharData((PlayerCharacterType)parentNode["idx"].AsInt);
		// upgradeType in the reply is 1-based; subtracting 1 indexes the stat names, e.g. 2
		// becomes 1, Accuracy.
		int upgradeType = parentNode["upgradeType"].AsInt - 1;
		int newLv = charData.SetLvByIdx(upgradeType, parentNode["upgradeValue"].AsInt);

		LobbyManager.Instance.upgradePanel.UpdateChar();
		LobbyManager.Instance.UpdateInfoPanel();

		string[] statsName = new string[] { "HP", "Accuracy", "Agility" };
		BasePanel resultPanel = UIManager.Instance.OpenPanel(UIKey.CommonUIKey_DialogPopUpPanel);
		if (resultPanel == null) return;
		SingletonObject<SoundManager>.Instance.PlayFX("Store");
		resultPanel.SendMessage("SetText", string.Format(Localization.Get("UpgradeMessageByStats"), Localization.Get(statsName[upgradeType]), newLv), SendMessageOptions.DontRequireReceiver);
	}

	private void SetRestMoney(JSONNode parentNode, PlayerInfoManager user)
	{
		// Other buyType values leave both balances unchanged.
		BuyType type = (BuyType)parentNode["buyType"].AsInt;
		switch (type)
		{
			case BuyType.CoinBuy:
				user.coin = parentNode["restValue"].AsUInt;
				break;
			case BuyType.LupyBuy:
				user.lupy = parentNode["restValue"].AsUInt;
				break;
			default:
				break;
		}
	}
	private void WeaponUpgradeEnd(int retCode, JSONNode parentNode)
	{
		switch (retCode)
		{
			case 1:
				break;
			case -6:
				Utility.ConfirmationPopUp("LackCoin");
				return;
			case -17:
				Utility.ConfirmationPopUp("lackLupy");
				return;
			default:
				FailPopUP();
				return;
		}
		PlayerInfoManager user = PlayerInfoManager.Instance;
		SetRestMoney(parentNode, user);

		WeaponData weaponData = user.GetWeaponData(parentNode["idx"].AsInt);
		// Same 1-based mapping as characters: 1 Attack, 2 CSSpeed, 3 Range.
		int upgradeType = parentNode["upgradeType"].AsInt - 1;
		int newLv = weaponData.SetLvByIdx(upgradeType, parentNode["upgradeValue"].AsInt);

		LobbyManager.Instance.upgradePanel.UpdateWeapon();
		LobbyManager.Instance.UpdateInfoPanel();

		string[] statsName = new string[] { "Attack", "CSSpeed", "Range" };
		BasePanel resultPanel = UIManager.Instance.OpenPanel(UIKey.CommonUIKey_DialogPopUpPanel);
		if (resultPanel == null) return;
		SingletonObject<SoundManager>.Instance.PlayFX("Store");
		resultPanel.SendMessage("SetText", string.Format(Localization.Get("UpgradeMessageByStats"), Localization.Get(statsName[upgradeType]), newLv), SendMessageOptions.DontRequireReceiver);
	}

	public void BuyBilling(string idx)
	{
		PlayerInfoManager user = PlayerInfoManager.Instance;
		StartSendNetworkMessage(string.Format("buyBillingPage.php?userIdx={0}&lastLoginUDID={1}&idx={2}"
			, user.UserIdx, user.LastLoginUDID, idx), BillingEnd);
	}

	private void BillingEnd(int retCode, JSONNode parentNode)
	{
		switch (retCode)
		{
			case 1:
				break;
			case -18:
				Utility.MessagePopUp("PossessionItem");
				return;
			default:
				FailPopUP();
				return;
		}
		PlayerInfoManager user = PlayerInfoManager.Instance;
		// Diamond-shop purchases record the payment index through AddNotBuyPayment.
		if (parentNode["shopType"].AsInt == (int)ShopType.Diamond)
		{
			user.AddNotBuyPayment(parentNode["paymentIdx"].AsInt);
		}
		// Each entry in item sets that item's new total.
		JSONNode itemList = parentNode["item"];
		for (int i = 0; i < itemList.Count; i++)
		{
			JSONNode itemNode = itemList[i];
			user.SetItemCount(itemNode["itemIdx"].AsInt, itemNode["retAmount"].AsInt);
		}

		// isGoods means the reply carries full lupy, coin and bullet totals, which overwrite the
		// local values.
		if (parentNode["isGoods"].AsBool)
		{
			user.lupy = parentNode["retLupy"].AsUInt;
			user.coin = parentNode["retCoin"].AsUInt;
			user.currentBulletCount = (ushort)parentNode["retBullet"].AsInt;
		}

		LobbyManager.Instance.UpdateInfoPanel();
		LobbyManager.Instance.chargePanel.UpdateItem(parentNode["paymentIdx"].AsInt);
		// The in-app layer gets the payment index only after local state and panels are updated.
		InAppManager.Instance.SendSuccessMessage(parentNode["paymentIdx"].AsInt);
	}

	/// <summary>
	/// Whether the pending charge was requested as part of starting a game; each ChargeBullet call
	/// overwrites it.
	/// </summary>
	private bool m_isStartGame;
	public void ChargeBullet(bool isStart = false)
	{
		PlayerInfoManager user = PlayerInfoManager.Instance;
		m_isStartGame = isStart;
		StartSendNetworkMessage(string.Format("addBulletPage.php?userIdx={0}&lastLoginUDID={1}", user.UserIdx, user.LastLoginUDID), ChargeEnd);
	}

	private void ChargeEnd(int retCode, JSONNode parentNode)
	{
		switch (retCode)
		{
			// -15 is handled like success, so the time and bullet fields are still applied.
			case -15:
			case 1:
				break;
			default:
				// Failure resets the lobby's start flag.
				LobbyManager.Instance.isStart = false;
				FailPopUP();
				return;
		}
		PlayerInfoManager user = PlayerInfoManager.Instance;
		user.ServerTime = parentNode["dtServerTime"].AsDate;
		user.LastChargeTime = parentNode["updateTime"].AsDate;
		user.currentBulletCount = (ushort)parentNode["bulletNowCount"].AsInt;

		// A start request goes through a charge first, so bullet counts are current before
		// startPlayPage is called.
		if (m_isStartGame)
			GameStart();
	}

	public void TutorialComplete()
	{
		PlayerInfoManager user = PlayerInfoManager.Instance;
		StartSendNetworkMessage(string.Format("tutorialPage.php?userIdx={0}&lastLoginUDID={1}", user.UserIdx, user.LastLoginUDID), ReceiveTutorialComplete);
	}

	private void ReceiveTutorialComplete(int retCode, JSONNode parentNode)
	{
		switch (retCode)
		{
			case 1:
				break;
			default:
				FailPopUP();
				return;
		}
		PlayerInfoManager.Instance.isTutorialComplete = true;
		SingletonObject<SoundManager>.Instance.PlayBGM("bgm_lobby");
		SingletonObject<SystemManager>.Instance.LoadScene("UI");
		InGameManager.Clean(true);
	}

	public void GameStart()
	{
		PlayerInfoManager user = PlayerInfoManager.Instance;
		// Active slots are padded or cut to 5 values and passive slots to 3.
		StartSendNetworkMessage(string.Format("startPlayPage.php?userIdx={0}&lastLoginUDID={1}&charidx={2}&weaponidx={3}&activeItemSlot={4}&passiveItemSlot={5}&encodeData={6}"
			, user.UserIdx, user.LastLoginUDID, (int)user.selectedChar, user.selectedWeapon, commaString(user.equipActiveItemList, 5), commaString(user.equipPassiveItemList, 3), string.Empty), SuccessStartGame);
	}



	/// <summary>
	/// Writes exactly maxCount values, 0 for missing slots, then drops the trailing comma; e.g.
	/// [7,9] with maxCount 5 gives 7,9,0,0,0. List entries are unboxed as int.
	/// </summary>
	private string commaString(IList list,int maxCount)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		for (int i = 0; i < maxCount; i++){
			int add = i < list.Count ? (int)list[i] : 0;
			sb.AppendFormat("{0},",add);
		}

		return sb.ToString().Substring(0, sb.Length - 1);
	}

	/// <summary>
	/// Flattens pairs as key,value in the dictionary's enumeration order; e.g. {3:2, 8:1} gives
	/// 3,2,8,1, and an empty dictionary sends 0.
	/// </summary>
	private string commaString(Dictionary<int,int> dic)
	{
		if(dic.Count == 0) return "0";
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (int itemIdx in dic.Keys)
		{
			sb.AppendFormat("{0},{1},", itemIdx, dic[itemIdx]);
		}
		
		return sb.ToString().Substring(0, sb.Length - 1);
	}

	private void SuccessStartGame(int retCode, JSONNode parentNode)
	{
		switch (retCode)
		{
			case 1:
				break;
			case -5:
				LobbyManager.Instance.isStart = false;
				Utility.ConfirmationPopUp("lackBullet");
				return;
			case -20:
				LobbyManager.Instance.isStart = false;
				Utility.MessagePopUp("equipError");
				return;
			default:
				LobbyManager.Instance.isStart = false;
				FailPopUP();
				return;
		}
		//게임 시작
		if (retCode == (int)JSONErrorCheck.Success)
		{

			LobbyManager.Instance.BulletEffect();
			// The play key is kept for ContinueGame and GameEnd.
			m_strGameKey = parentNode["retGamePlayKey"].Value;
			PlayerInfoManager user = PlayerInfoManager.Instance;
			user.ServerTime = parentNode["dtServerTime"].AsDate;
			user.LastChargeTime = parentNode["updateTime"].AsDate;
			user.currentBulletCount = (ushort)parentNode["bulletNowCount"].AsInt;
		}
		else
		{
			LobbyManager.Instance.isStart = false;
		}
	}


	public void ContinueGame()
	{
		PlayerInfoManager user = PlayerInfoManager.Instance;
		StartSendNetworkMessage(string.Format("continuePlayPage.php?userIdx={0}&lastLoginUDID={1}&gamePlayKey={2}"
			, user.UserIdx, user.LastLoginUDID, m_strGameKey), SuccessContinueGame);
	}
	private void SuccessContinueGame(int retCode, JSONNode parentNode)
	{
		switch (retCode)
		{
			case 1:
				break;
			case -17:
				Utility.MessagePopUp("lackLupy");
				return;
			default:
				FailPopUP();
				return;
		}
		PlayerInfoManager user = PlayerInfoManager.Instance;
		// retLupy replaces the local lupy balance after paying to continue.
		user.lupy = parentNode["retLupy"].AsUInt;
		
		BasePanel panel = SingletonObject<UIManager>.Instance.GetPanel(UIKey.InGameUIKey_ContinuePanel);
		if (panel)
		{
			panel.SendMessage("SuccessContinue", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void GameEnd()
	{
		PlayerInfoManager user = PlayerInfoManager.Instance;
		InGameManager ingame = SingletonObject<InGameManager>.Instance;
		StartSendNetworkMessage(string.Format("endPlayPage.php?userIdx={0}&lastLoginUDID={1}&gamePlayKey={2}" +
			"&getExp={3}&killCount={4}&getLupy={5}&getCoin={6}&useItemCount={7}&meter={8}&endStage={9}&encodeData={10}",
			user.UserIdx, user.LastLoginUDID, m_strGameKey, ingame.Exp, commaString(ingame.KillCountDic), ingame.Lupy, ingame.Coin,
			commaString(ingame.UseItemCount, 5), ingame.m_fAddDistance - SingletonObject<EnemyManager>.Instance.PositionZ, ingame.Stage, string.Empty)
		,successEndGame);
	}
	private void successEndGame(int retCode, JSONNode parentNode)
	{
		switch (retCode)
		{
			case 1:
				break;
			default:
				FailPopUP();
				return;
		}

		// The result panel opens before totals are applied; if it cannot open, player data stays
		// unchanged.
		BasePanel resultPanel = UIManager.Instance.OpenPanel(UIKey.InGameUIKey_ResultPanel);
		if (resultPanel == null)
		{
			FailPopUP();
			return;
		}

		PlayerInfoManager user = PlayerInfoManager.Instance;
		// The reply carries totals, not deltas, so local values are replaced outright.
		user.coin = parentNode["totalCoin"].AsUInt;
		user.lupy = parentNode["totalLupy"].AsUInt;
		user.level = parentNode["level"].asByte;
		user.exp = parentNode["totalexp"].AsUInt;
		user.KillCount = parentNode["killCount"].AsUInt;
		user.SetRankChar(parentNode["weekScoreChar"].AsInt);

		// The whole reply node goes to the panel's initData.
		resultPanel.SendMessage("initData", parentNode, SendMessageOptions.DontRequireReceiver);
	}
}
