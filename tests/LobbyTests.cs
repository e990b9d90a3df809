/*
 * Tests of the lobby scene. Each test logs in through Lobby, which starts a fresh server and waits
 * for the lobby to come up. It then drives the UI with host commands and checks the text of the
 * screen dump or the managers' values. The settings and attendance tests call GameHost.Start again
 * against the same server and the same persistent path, so what they check is what the game saved
 * and what the server remembered between launches.
 */
using System;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	/// <summary>
	/// Logs in as the returning player (Rookie, level 3) and lets the lobby come up.
	/// </summary>
	static GameServer.Server Lobby()
	{
		// Game.Start stops any earlier server, so each test begins from the players in the data
		// file.
		GameServer.Server server = Game.Start("returning-player");
		Game.Do("click StartBtn", "wait 3");
		return server;
	}

	[Fact]
	public void InfoBarShowsThePlayersValues()
	{
		Lobby();
		string screen = Game.Screen;

		Assert.Contains("LvLabel: LV 3", screen);
		Assert.Contains("ExpSlider/Label: 17%", screen);
		// 12,000 and the first day's attendance reward of 500.
		Assert.Contains("CoinLabel: 12,500", screen);
		Assert.Contains("LupyLabel: 50", screen);
		Assert.Contains("BulletBtn/Bullet5: <c_bullet>", screen);
		Assert.Contains("BulletBtn/TimeLabel: MAX", screen);
	}

	[Fact]
	public void BulletsRechargeOneEachChargeTimeUpToTheMaximum()
	{
		Lobby();
		PlayerInfoManager player = PlayerInfoManager.Instance;
		player.currentBulletCount = 3;
		// 250 of the 300 s charge time have passed, so no bullet arrives yet. The one-second wait
		// leaves 300 - 250 - 1 = 49 s, shown as 0:49.
		player.LastChargeTime = player.ServerTime.AddSeconds(-250);
		Game.Do("wait 1");

		Assert.Contains("BulletBtn/Bullet3: <c_bullet>", Game.Screen);
		Assert.Contains("BulletBtn/Bullet4: <c_bullet_bg>", Game.Screen);
		Assert.Contains("BulletBtn/TimeLabel: 0:49", Game.Screen);

		// Three charge times (300 s each) have passed: two bullets fill up to five, not six.
		player.LastChargeTime = player.ServerTime.AddSeconds(-900);
		Game.Do("wait 0.1");

		Assert.Equal(5, player.currentBulletCount);
		Assert.Contains("BulletBtn/Bullet5: <c_bullet>", Game.Screen);
		Assert.Contains("BulletBtn/TimeLabel: MAX", Game.Screen);
	}

	[Fact]
	public void RankingListsPlayersByWeekScoreAndRowsOpenTheirProfile()
	{
		Lobby();
		string screen = Game.Screen;
		// IndexOf gives -1 for a missing name. Checking ace >= 0 and then a strictly rising chain
		// therefore also proves that all four rows are present.
		int ace = screen.IndexOf("RankTable/Name: Ace"), blaze = screen.IndexOf("RankTable/Name: Blaze");
		int rookie = screen.IndexOf("RankTable/Name: Rookie"), comet = screen.IndexOf("RankTable/Name: Comet");

		Assert.True(0 <= ace && ace < blaze && blaze < rookie && rookie < comet);
		Assert.Contains("RankTable/Rank: 4", screen);
		Assert.Contains("MyRank/Name: Rookie", screen);

		// The click lands on the table's top row, which is Ace's, and opens that player's profile
		// popup.
		Game.Do("click RankTable");
		Assert.Contains("NickName: Ace", Game.Screen);
		Assert.Contains("LvLabel: Lv 8", Game.Screen);
		// Another player's profile has no experience bar; only the player's own row shows one.
		Assert.DoesNotContain("ExpSlider/Current", Game.Screen);

		// The player's own row also shows his experience against the next level's.
		Game.Do("click UserInfoPopUpPanel/OKBtn", "click MyRank");
		Assert.Contains("NickName: Rookie", Game.Screen);
		Assert.Contains("ExpSlider/Current: 350", Game.Screen);
		Assert.Contains("ExpSlider/Next: 600", Game.Screen);
	}

	[Fact]
	public void RankRewardButtonShowsTheRewardTable()
	{
		Lobby();
		Game.Do("click RankRewardBtn");
		string screen = Game.Screen;

		Assert.Contains("Row1/Lupy: 30", screen);
		Assert.Contains("Row1/Coin: 10,000", screen);
		Assert.Contains("Row4/Rank: 4 ~ 10", screen);
		Assert.Contains("Row6/Rank: 51 ~ 100", screen);
		Assert.Contains("Row6/Coin: 500", screen);

		Game.Do("click RankingPopupPanel/CloseBtn");
		Assert.DoesNotContain("[RankingPopupPanel]", Game.Screen);
	}

	[Fact]
	public void TabsCloseAndTheBackKeyWalksBackToTheQuitConfirmation()
	{
		Lobby();
		foreach (string tab in new[] { "Upgrade", "Shop", "Charge", "Setting" })
		{
			Game.Do("click " + tab + "Btn");
			Assert.Contains("[" + tab + "]", Game.Screen);
			Game.Do("click " + tab + "/CloseBtn");
			Assert.DoesNotContain("[" + tab + "]", Game.Screen);
			Assert.Contains("[Lobby]", Game.Screen);
		}

		// The bullet icons open the shop's bullet tab.
		Game.Do("click BulletBtn");
		Assert.True(Game.Get<UIToggle>("Shop/BulletTab").value);

		// Lobby -> shop tab -> ready -> a tab over the ready panel, then back step by step.
		Game.Do("key Escape", "click StartBtn");
		// On the ready panel the start button reads Start; back in the lobby it reads Ready.
		Assert.Contains("StartBtn/Label: Start", Game.Screen);
		Game.Do("click ChargeBtn", "key Escape");
		Assert.DoesNotContain("[Charge]", Game.Screen);
		Assert.Contains("[GameReady]", Game.Screen);
		Game.Do("key Escape");
		Assert.DoesNotContain("[GameReady]", Game.Screen);
		Assert.Contains("StartBtn/Label: Ready", Game.Screen);
		Game.Do("key Escape");
		Assert.Contains("Text: Quit the game?", Game.Screen);
		Game.Do("click ConfirmationPopup/OKBtn");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void SettingBarsSwitchAndKeepTheirValuesAcrossARestart()
	{
		Lobby();
		// The bars act as switches. Here 0.4, 0.1 and 0.3 all show [0]; later 0.6, 0.5 and 0.9
		// show [1], and sound at 0.5 sets the effect volume to 1.
		Game.Do("click SettingBtn", "set MusicBar 0.4", "set SoundBar 0.1", "set VibrationBar 0.3");
		Assert.Contains("MusicBar: [0]", Game.Screen);

		// This restarts the game but not the server. GAME_PERSISTENT_PATH keeps the same folder,
		// so the settings must come back from what the game saved.
		GameHost.Start();
		Game.Do("click StartBtn", "wait 3", "click SettingBtn");
		string screen = Game.Screen;
		Assert.Contains("MusicBar: [0]", screen);
		Assert.Contains("SoundBar: [0]", screen);
		Assert.Contains("VibrationBar: [0]", screen);
		Assert.False(SingletonObject<SystemManager>.Instance.isVibration);

		Game.Do("set MusicBar 0.6", "set SoundBar 0.5", "set VibrationBar 0.9");
		Assert.Contains("MusicBar: [1]", Game.Screen);
		Assert.Equal(1f, SingletonObject<SoundManager>.Instance.FXVolume);
		Assert.True(SingletonObject<SystemManager>.Instance.isVibration);
	}

	[Fact]
	public void FirstLoginOfADayStampsAttendanceAndShowsTodaysReward()
	{
		GameServer.Server server = Lobby();
		Assert.Contains("Days/Day1: <btn_q_01_foc>", Game.Screen);
		Assert.Contains("Text: You got Gold 500!", Game.Screen);

		// A later login the same day: no panel.
		GameHost.Start();
		Game.Do("click StartBtn", "wait 3");
		Assert.DoesNotContain("[DailyReward]", Game.Screen);

		// The next day: day 1 stays stamped and day 2 (two bullets) is today's.
		server.TimeShift = TimeSpan.FromDays(1);
		GameHost.Start();
		Game.Do("click StartBtn", "wait 3");
		string screen = Game.Screen;
		Assert.Contains("Days/Day1: <btn_q_01_foc>", screen);
		Assert.Contains("Days/Day2: <btn_q_01_foc>", screen);
		Assert.Contains("Days/Day3: <btn_q_01>", screen);
		Assert.Contains("Text: You got Bullet 2!", screen);
	}
}
