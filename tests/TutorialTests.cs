// Tests of the tutorial: a new player (3 grenades) is led through the lobby's steps
// (src/Resources/Table/Tutorial.json) into the game at stage 0 and its in-game steps.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	#region Helpers

	/// <summary>
	/// A new player (the tutorial's progress starts again, as in a new run of the game) chooses
	/// the first character, taps through the lobby's steps and starts the game at stage 0.
	/// </summary>
	static GameServer.Player ToTheGame(string device)
	{
		typeof(TutorialPanel).GetField("TutorialIdx", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		GameServer.Server server = Game.Start(device);
		Game.Do("click StartBtn", "wait 1", "type Input Tutee", "click CreateBtn", "wait 1", "click SelectCharacter/OkBtn", "wait 2");
		GameServer.Player account = server.Account(device);
		Assert.Equal("Tap Upgrade to make your character and weapon stronger.", Text("Context"));
		Game.Do("click 0_UpgradeBtn", "click 1_GunTab", "click 2_ShopBtn", "click 3_Grenade");
		Assert.Contains("Text: Buy Grenade?", Game.Screen);

		// The pack's payment goes to the billing plug-in, which answers unpaid: nothing is granted.
		Game.Do("click 4_BuyBtn", "click 5_ChargeBtn", "click 6_ItemPack");
		Assert.Contains("Text: Pay ¥360 for Starter Pack?", Game.Screen);
		Game.Do("click 7_ConfirmBtn", "wait 1");
		Assert.NotNull(AndroidJavaObject.PendingPurchase);
		Assert.Equal(10, account.lupy);
		Assert.Empty(account.payments);

		Game.Do("click 8_ReadyBtn", "click 9_ItemSlot", "click 10_Grenade", "click 11_CloseBtn");
		Assert.Contains("Slot1/Image: <item_grenade>", Game.Screen);
		Game.Do("click 12_StartBtn", "wait 6", "click 13_View");
		Assert.Equal(0, InGameManager.Instance.Stage);
		return account;
	}

	static string Text(string label)
	{
		return Game.Get<UILabel>("TutorialPanel/" + label).text;
	}

	#endregion

	[Fact]
	public void NewPlayerIsLedThroughTheLobbyAndTheGameOnceAndForAll()
	{
		GameServer.Player account = ToTheGame("tutorial-new");
		Assert.Equal("Move", Text("Title"));
		// A second press within 0.2 s is a roll, not a move.
		Game.Do("click TutorialPanel/Context", "press LeftBtn", "release LeftBtn", "wait 0.3", "press RightBtn", "release RightBtn", "wait 0.3");
		Assert.Equal("Roll", Text("Title"));
		Game.Do("click TutorialPanel/Context", "press LeftBtn", "release LeftBtn", "press LeftBtn", "release LeftBtn", "wait 0.3", "press RightBtn", "release RightBtn",
			"press RightBtn", "release RightBtn", "wait 0.3");

		// Six enemies stand 50 m ahead with the player's fire stopped: the grenades clear them.
		Assert.Equal("Use Items", Text("Title"));
		Game.Do("click TutorialPanel/Context", "wait 2", "click ItemBtn0", "wait 3.1", "click ItemBtn0", "wait 3.1", "click ItemBtn0", "wait 2");
		Assert.Equal("Aim Up and Down", Text("Title"));

		// The raised aim shoots the helicopter down; then the server records the end and the lobby loads.
		Game.Do("click TutorialPanel/Context", "click AimBtn", "wait 20");
		Assert.Equal("UI", Application.loadedLevelName);
		Assert.True(PlayerInfoManager.Instance.isTutorialComplete && account.isTutorialComplete);
		Assert.Equal(1, Time.timeScale);

		GameHost.Start();
		Game.Do("click StartBtn", "wait 2");
		Assert.Equal("UI", Application.loadedLevelName);
		Assert.DoesNotContain("[TutorialPanel]", Game.Screen);
		Assert.Null(UIManager.Instance.GetPanel("TutorialPanel"));
	}

	[Fact]
	public void AnInGameStepWaitsForEveryMoveItAsksFor()
	{
		ToTheGame("tutorial-moves");
		Game.Do("click TutorialPanel/Context", "press LeftBtn", "release LeftBtn", "press LeftBtn", "release LeftBtn", "wait 1");
		Assert.DoesNotContain("[TutorialPanel]", Game.Screen);
		Game.Do("press RightBtn", "release RightBtn", "wait 0.3");
		Assert.Equal("Roll", Text("Title"));

		// Moves do not count as rolls, and a roll one way leaves the other still asked for.
		Game.Do("click TutorialPanel/Context", "press RightBtn", "wait 0.5", "release RightBtn", "press LeftBtn", "release LeftBtn", "press LeftBtn", "release LeftBtn", "wait 1");
		Assert.DoesNotContain("[TutorialPanel]", Game.Screen);
		Game.Do("press RightBtn", "release RightBtn", "press RightBtn", "release RightBtn");
		Assert.Equal("Use Items", Text("Title"));
	}
}
