/*
 * Covers the lobby's buying flows for the returning player: characters, weapons, stat upgrades,
 * shop items, bullets, the item gamble and the charge screen. Results are checked through
 * Game.Screen labels and the PlayerInfoManager singleton returned by Lobby. Tests overwrite that
 * singleton's balances to make the client and the server disagree, which forces the server's
 * refusal codes. Payments through the platform billing stay pending in AndroidJavaObject until a
 * test completes them. Success callbacks are also sent straight to InAppManager with SendMessage.
 */
using UnityEngine;
using Xunit;

public class PurchaseTests
{
	/// <summary>
	/// The returning player (Rookie: Lukas + M4A1, 12,500 gold after today's attendance, 50 lupy) in the lobby.
	/// </summary>
	static PlayerInfoManager Lobby()
	{
		Game.Start("returning-player");
		Game.Do("click StartBtn", "wait 3");
		// The returned object is the same singleton the UI updates, so later assertions see every
		// change.
		return PlayerInfoManager.Instance;
	}

	[Fact]
	public void CharactersAndWeaponsAreBoughtThenSelectedAndTooLittleMoneyLeadsToTheChargeTab()
	{
		PlayerInfoManager user = Lobby();
		Game.Do("click Lobby/CharSelView/RightBtn", "click Lobby/CharSelView/BuyBtn", "click BuyPopUpPanelNotCount/CoinBuyBtn", "wait 0.5");
		Assert.Contains("Message: You got Sophia!", Game.Screen);
		// 12,500 minus 4,500 means Sophia costs 8,000 gold.
		Assert.Contains("CoinLabel: 4,500", Game.Screen);

		// Owned now: the same button selects her.
		Game.Do("wait 1", "click Lobby/CharSelView/RightBtn", "click Lobby/CharSelView/BuyBtn");
		Assert.Equal(PlayerCharacterType.Sophia, user.selectedChar);
		Assert.Equal("Selected", Game.Get<UILabel>("Lobby/CharSelView/BuyBtn/Label").text);
		Assert.Contains("CharIcon: <pic_sophia>", Game.Screen);

		Game.Do("click UpgradeBtn", "click Upgrade/WeapSelView/RightBtn", "click Upgrade/WeapSelView/BuyBtn", "click BuyPopUpPanelNotCount/LupyBuyBtn", "wait 0.5");
		Assert.Contains("Message: You got MP7!", Game.Screen);
		// 50 minus 10 means the MP7 costs 40 lupy.
		Assert.Contains("LupyLabel: 10", Game.Screen);
		Assert.True(user.IsBuyWeapon(405));

		// Alexander costs 30,000 gold.
		Game.Do("wait 1", "click Upgrade/CharSelView/RightBtn", "click Upgrade/CharSelView/BuyBtn", "click BuyPopUpPanelNotCount/CoinBuyBtn");
		// 4,500 gold is below 30,000, so the purchase is refused on the client and a confirmation
		// offers lupy instead.
		Assert.Contains("Text: Not enough Gold. Buy Lupy?", Game.Screen);
		Game.Do("click ConfirmationPopupPanel/OkBtn");
		Assert.Contains("[Charge]", Game.Screen);
		// A gold shortage opens the Charge panel on its coin tab.
		Assert.True(Game.Get<UIToggle>("Charge/CoinTab").value);
		Assert.False(user.IsBuyChar(PlayerCharacterType.Alexander));
	}

	[Fact]
	public void UpgradeRaisesTheStatsLevelBarByTheCountBought()
	{
		PlayerInfoManager user = Lobby();
		// Holding RightBtn for 0.3 s raises the count repeatedly, and it stops at 3.
		Game.Do("click UpgradeBtn", "click Char/Acc/UpBtn", "press BuyPopUpPanel/RightBtn", "wait 0.3", "release BuyPopUpPanel/RightBtn");
		Assert.Contains("Count: 3", Game.Screen);

		Game.Do("click BuyPopUpPanel/CoinBuyBtn", "wait 0.5");
		string screen = Game.Screen;
		Assert.Contains("Message: Accuracy upgraded to level 3!", screen);
		Assert.Contains("Char/Acc/2: <state_up_g_on_01>", screen);
		Assert.Contains("Char/Acc/3: <state_up_g_bg>", screen);
		// 12,500 minus 11,600 means the three-level upgrade cost 900 gold.
		Assert.Contains("CoinLabel: 11,600", screen);
		Assert.Equal(3, user.GetCharData(PlayerCharacterType.Lukas).Acc);
	}

	[Fact]
	public void ShopItemsAndBulletsBoughtRaiseTheirCounts()
	{
		PlayerInfoManager user = Lobby();
		// Heal: 2 owned, two more for 2 lupy each.
		Game.Do("click ShopBtn", "wait 0.1", "click ItemShop", "press BuyPopUpPanel/RightBtn", "release BuyPopUpPanel/RightBtn", "click BuyPopUpPanel/LupyBuyBtn", "wait 0.5");
		Assert.Contains("Message: You got Heal 4!", Game.Screen);
		Assert.Contains("ActiveView/Grid/ItemShop/Count: 4", Game.Screen);
		Assert.Equal(46u, user.lupy);

		Game.Do("wait 1", "click BulletView/Grid/ItemChargeCoin", "click BuyPopUpByOneTypePanel/ConfirmBtn", "wait 0.5");
		Assert.Contains("Message: You got Bullet 5!", Game.Screen);
		Assert.Contains("BulletBtn/TimeLabel: + 5", Game.Screen);
		// 46 minus 43 means five bullets cost 3 lupy.
		Assert.Contains("LupyLabel: 43", Game.Screen);
	}

	[Fact]
	public void GambleSpendsLupyStopsOnTheItemWonAndRefusesTooLittleLupy()
	{
		PlayerInfoManager user = Lobby();
		// The premium pool: the active items of 3 lupy and more.
		int[] pool = { 2, 3, 5, 6, 7 };
		// Counts are taken per item before the spin, so the winner can be found afterwards as the
		// one that rose by exactly one.
		int[] before = System.Array.ConvertAll(pool, user.GetItemCount);
		// The six-second wait lets the slot animation reach its Slot_ending state.
		Game.Do("click ShopBtn", "wait 0.1", "click ItemShop#8", "click PremiumBtn", "wait 6");

		Assert.Equal(46u, user.lupy);
		Assert.True(Game.Get<Animator>("SlotPopUpPanel").GetCurrentAnimatorStateInfo(0).IsName("Slot_ending"));
		// The item whose count rose is the one shown.
		int won = System.Array.Find(pool, i => user.GetItemCount(i) == before[System.Array.IndexOf(pool, i)] + 1);
		Assert.Equal(string.Format(Localization.Get("GetItem"), Localization.Get(DataManager.Instance.GetItemInfo(won).Value.Name)), Game.Get<UILabel>("RewardPopup/Text").text);

		// Lowering lupy on the client makes the client refuse the spin, so lupy stays at 1.
		user.lupy = 1;
		Game.Do("click RewardPopup/OKBtn", "click NormalBtn");
		Assert.Contains("Text: Not enough Lupy. Buy Gold?", Game.Screen);
		Assert.Equal(1u, user.lupy);
	}

	[Fact]
	public void ChargeBuysGoldWithLupyAndLupyPacksOnlyWhenThePaymentIsMade()
	{
		PlayerInfoManager user = Lobby();
		Game.Do("click ChargeBtn", "wait 0.1", "click CoinView/Grid/ItemChargeCoin", "click BuyPopUpByOneTypePanel/ConfirmBtn", "wait 0.5");
		Assert.Contains("CoinLabel: 13,500", Game.Screen);
		// 1,000 gold was bought for 5 lupy: 12,500 becomes 13,500 and 50 becomes 45.
		Assert.Contains("LupyLabel: 45", Game.Screen);

		// The starter pack: the plug-in answers unpaid, nothing is granted.
		Game.Do("click ItemChargeLupy", "click BuyPopUpByOneTypePanel/ConfirmBtn", "wait 1");
		Assert.Equal("pack_starter/360/0", AndroidJavaObject.PendingPurchase);
		Assert.Contains("CoinLabel: 13,500", Game.Screen);

		// Completing the payment grants the pack: 5,000 gold, item counts for ids 4 and 1, and one
		// report entry.
		Assert.True(AndroidJavaObject.CompletePendingPurchase());
		Game.Do("wait 0.5");
		Assert.Contains("CoinLabel: 18,500", Game.Screen);
		Assert.Equal(10, user.GetItemCount(4));
		Assert.Equal(5, user.GetItemCount(1));
		Assert.DoesNotContain("Starter Pack", Game.Screen);
		Assert.Single(AndroidJavaObject.Reports);

		// 120 lupy with 5 bullets.
		Game.Do("click ItemChargeLupy#4", "click BuyPopUpByOneTypePanel/ConfirmBtn", "wait 0.5");
		AndroidJavaObject.CompletePendingPurchase();
		Game.Do("wait 0.5");
		// 45 plus 120 makes 165 lupy, and the pack's 5 bullets show on the bullet button.
		Assert.Contains("LupyLabel: 165", Game.Screen);
		Assert.Contains("BulletBtn/TimeLabel: + 5", Game.Screen);
	}

	[Fact]
	public void ServerRefusalsShowTheirPopups()
	{
		PlayerInfoManager user = Lobby();
		// The client's balances are stale: the server refuses (-6 gold, -17 lupy).
		user.coin = 99999;
		Game.Do("click Lobby/CharSelView/RightBtn", "click Lobby/CharSelView/RightBtn", "click Lobby/CharSelView/BuyBtn", "click BuyPopUpPanelNotCount/CoinBuyBtn", "wait 0.5");
		Assert.Contains("Text: Not enough Gold. Buy Lupy?", Game.Screen);
		user.lupy = 999;
		Game.Do("click ConfirmationPopupPanel/CancelBtn", "click Lobby/CharSelView/BuyBtn", "click BuyPopUpPanelNotCount/LupyBuyBtn", "wait 0.5");
		Assert.Contains("Text: Not enough Lupy. Buy Gold?", Game.Screen);
		Assert.False(user.IsBuyChar(PlayerCharacterType.Alexander));
		Game.Do("click ConfirmationPopupPanel/OkBtn", "wait 0.1");
		// A lupy shortage opens the Charge panel on its lupy tab instead of its coin tab.
		Assert.True(Game.Get<UIToggle>("Charge/LupyTab").value);

		// A one-time pack reported paid twice (-18).
		GameObject store = GameHost.Find("InAppManager");
		store.SendMessage("OnSuccessCall", "pack_starter/360/0");
		Game.Do("wait 0.5");
		// The second report of the same one-time pack is refused, so item 4 stays at the 10
		// granted the first time.
		store.SendMessage("OnSuccessCall", "pack_starter/360/0");
		Game.Do("wait 0.5");
		Assert.Contains("Description: You already own this item.", Game.Screen);
		Assert.Equal(10, user.GetItemCount(4));
	}
}
