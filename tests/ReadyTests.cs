using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Game;

public class ReadyTests
{
	const string Mark = "Equip: <icon_equip>";

	/// <summary>
	/// Logs in as the returning player (owns Heal, Grenade and Vehicle Damage Up; 5 bullets) with
	/// the extra items given, and opens the ready panel.
	/// </summary>
	static GameServer.Player Ready(params int[] items)
	{
		GameServer.Player account = Game.Start("returning-player").Account("returning-player");
		foreach (int item in items)
		{
			account.items[item] = 1;
		}
		Game.Do("click StartBtn", "wait 3", "click StartBtn");
		return account;
	}

	static int Count(string text, string part)
	{
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	[Fact]
	public void ReadyPanelEquipsPassiveItemsAndTheItemPopupActiveOnes()
	{
		Ready(12, 13, 14);
		Game.Do("click ItemView/ItemReadyPassive#1", "click ItemView/ItemReadyPassive#2", "click ItemView/ItemReadyPassive#3");
		Assert.Equal(3, Count(Panel("GameReady"), Mark));
		Game.Do("click ItemView/ItemReadyPassive#4");
		Assert.Contains("Description: All item slots are full.", Panel("MessagePopUpPanel"));
		Assert.Equal(3, Count(Panel("GameReady"), Mark));

		// The item popup: Grenade goes into the first slot; Shield (none owned) opens the buy popup.
		Game.Do("click MessagePopUpPanel/OkBtn", "click Slot1", "click ItemView/Grid/ItemReadyActive#4");
		Assert.Contains("Slot1/Image: <item_grenade>", Panel("PopupSubItem"));
		Assert.Equal(1, Count(Panel("PopupSubItem"), Mark));
		Game.Do("click ItemView/Grid/ItemReadyActive#2");
		Assert.Contains("Text: Buy Shield?", Panel("BuyPopUpPanel"));

		// A slot click unequips; closing the popup shows the slots on the ready panel.
		Game.Do("click BuyPopUpPanel/CloseBtn", "click PopupSubItem/Slot1");
		Assert.DoesNotContain("Slot1/Image", Panel("PopupSubItem"));
		Assert.Equal(0, Count(Panel("PopupSubItem"), Mark));
		Game.Do("click ItemView/Grid/ItemReadyActive#4", "click PopupSubItem/CloseBtn");
		Assert.Equal("", Panel("PopupSubItem"));
		Assert.Contains("Slot1/Image: <item_grenade>", Panel("GameReady"));
		Assert.Contains("Slot1/Count: 5", Panel("GameReady"));
	}

	[Fact]
	public void StartInTheReadyStateSpendsABulletAndLoadsTheGame()
	{
		GameServer.Player account = Ready();
		Game.Do("click ItemView/ItemReadyPassive", "click StartBtn", "wait 0.2");
		Assert.Contains("BulletBtn/Bullet4: <c_bullet>", Panel("BasicInfo"));
		Assert.Contains("BulletBtn/Bullet5: <c_bullet_bg>", Panel("BasicInfo"));
		Assert.True(GameHost.Find("BulletEffects/0").activeSelf);
		Assert.Equal("UI", Application.loadedLevelName);

		Game.Do("wait 2");
		Assert.Equal("Game", Application.loadedLevelName);
		// The server got the equipped lists padded to 5 active and 3 passive slots.
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, account.activeItem);
		Assert.Equal(new[] { 11, 0, 0 }, account.passiveItem);
		Assert.Equal(4, account.bullet);
	}

	[Fact]
	public void ActiveSlotsHoldThreeAndAnEquippedItemNoLongerOwnedIsRefused()
	{
		GameServer.Player account = Ready(2, 3);
		Game.Do("click Slot1", "click ItemView/Grid/ItemReadyActive#1", "click ItemView/Grid/ItemReadyActive#2", "click ItemView/Grid/ItemReadyActive#3",
			"click ItemView/Grid/ItemReadyActive#4");
		Assert.Contains("Description: All item slots are full.", Panel("MessagePopUpPanel"));
		Assert.Equal(3, Count(Panel("PopupSubItem"), Mark));

		// Freeing the second slot (Shield) lets Grenade in behind the others; the emptied third slot
		// releases nothing.
		Game.Do("click MessagePopUpPanel/OkBtn", "click PopupSubItem/Slot2", "click PopupSubItem/Slot3", "click ItemView/Grid/ItemReadyActive#4", "click PopupSubItem/CloseBtn");
		Assert.Equal(new[] { 1, 3, 4 }, PlayerInfoManager.Instance.equipActiveItemList);

		// Heal used up elsewhere: the server refuses the start (-20) and no bullet is spent.
		account.items[1] = 0;
		Game.Do("click StartBtn", "wait 2");
		Assert.Contains("Description: Your equipped items could not be used.", Panel("MessagePopUpPanel"));
		Assert.Equal("UI", Application.loadedLevelName);
		Assert.Equal(5, account.bullet);
		Assert.False(LobbyManager.Instance.isStart);
	}

	[Fact]
	public void WithoutBulletsLackBulletShowsAndALaterStartGoesThrough()
	{
		GameServer.Server server = Game.Start("returning-player");
		GameServer.Player account = server.Account("returning-player");
		account.bullet = 0;
		account.updateTime = DateTime.Now;
		Game.Do("click StartBtn", "wait 3", "click StartBtn", "click StartBtn", "wait 0.5");
		Assert.Contains("Text: You have no bullets left.", Panel("ConfirmationPopupPanel"));
		Assert.Contains("BulletBtn/Bullet1: <c_bullet_bg>", Panel("BasicInfo"));

		// With bullets again (charged on the server), a second start goes through.
		account.bullet = 5;
		Game.Do("click ConfirmationPopupPanel/OkBtn", "click StartBtn", "wait 2");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(4, account.bullet);
	}
}
