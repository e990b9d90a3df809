// Tests of the end of a stage or a run: the returning player (level 3, 350 exp, 50 lupy,
// best score 1,800) plays stage 1 (600 m) with Lukas and the M4A1.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class EndGameTests
{
	#region Helpers

	static GameServer.Player s_account;

	/// <summary>
	/// Logs in, equips the active items given, starts a match from the lobby and waits for the HUD.
	/// </summary>
	static InGameManager StartMatch(params int[] activeItems)
	{
		s_account = Game.Start("returning-player").Account("returning-player");
		Game.Do("click StartBtn", "wait 3");
		foreach (int idx in activeItems)
		{
			PlayerInfoManager.Instance.EquipActiveItem(DataManager.Instance.GetItemInfo(idx).Value);
		}
		Game.Do("click StartBtn", "click StartBtn");
		WaitUntil(() => Application.loadedLevelName == "Game" && Game.Screen.Contains("[InGamePanel]"));
		return InGameManager.Instance;
	}

	/// <summary>
	/// Waits for the boss of that name (First, Last) to come within reach and be hit.
	/// </summary>
	static BossBehaviour Boss(InGameManager game, string name, float seconds = 10)
	{
		WaitUntil(() => game.Boss != null && game.Boss.transform.parent.name == name && !game.Boss.IsNotDamage, seconds);
		return game.Boss;
	}

	static float Meter
	{
		get { return float.Parse(Game.Get<UILabel>("InGamePanel/Meter").text.TrimEnd('M').Replace(",", string.Empty)); }
	}

	/// <summary>
	/// Kills the player with hits (through a shield, a bike or invincibility that a box may have
	/// given) and waits for the continue panel.
	/// </summary>
	static void Die(InGameManager game)
	{
		WaitUntil(() => !game.Player.Damage(game.Player.GetInfo.MaxHP) && !game.Player.isAlive(), 12);
		WaitUntil(() => Game.Screen.Contains("[ContinuePanel]"), 3);
		Game.Do("wait 0.1");
	}

	#endregion

	[Fact]
	public void PastTheStageLengthTheWarningThenTheVehicleBossThenTheLastBossWithDashesAndAirUnits()
	{
		InGameManager game = StartMatch();
		WaitUntil(() => Game.Screen.Contains("[WarningPanel]"), 25);
		Assert.InRange(Meter, 570, 575);

		// After the warning the first boss comes with its HP bar, stops the map and fights.
		BossBehaviour first = Boss(game, "First", 15);
		Assert.IsType<BossVehiclesBehaviour>(first);
		string screen = Game.Screen;
		Assert.Contains("BossVehicle: <boss_noti_bike>", Panel("BossNotiPanel"));
		Assert.Contains("BossHP: [1]", screen);
		Assert.DoesNotContain("Meter:", screen);
		float z = EnemyManager.Instance.PositionZ;
		Game.Do("wait 1");
		Assert.Equal(z, EnemyManager.Instance.PositionZ);
		Assert.True(first.GetInfo.HP < first.GetInfo.MaxHP);

		// It catches fire as it weakens; its death brings the last boss where it stood.
		first.Damage(first.GetInfo.HP / 2);
		Assert.Contains(first.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("point") && t.gameObject.activeSelf);
		Vector3 at = first.Position;
		first.Damage(first.GetInfo.HP);
		BossBehaviour last = game.Boss;
		Assert.Equal("Last", last.transform.parent.name);
		Assert.Equal(at, last.Position);
		Assert.False(first.gameObject.activeInHierarchy);
		Assert.Contains("BossHP: [1]", Game.Screen);

		// The last boss dashes after its first attack, under a mark; a helicopter comes 15 s after
		// the first boss's death. (The test heals the player meanwhile.)
		Func<bool> heal = () => { game.Player.Recovery(1); return false; };
		WaitUntil(() => heal() || last.CurrentCharacterState == CharacterState.Dash_AngryState, 15);
		Assert.Contains(ObjectManager.Instance.ActiveObjects, go => go.name == "Exclamation");
		WaitUntil(() => heal() || last.CurrentCharacterState == CharacterState.DashBackState, 5);
		WaitUntil(() => heal() || EnemyManager.Instance.ActiveObjects.Any(go => go.name == "Helicopter" && go.activeSelf), 15);
	}

	[Fact]
	public void TheLastBossDeathStartsTheBonusRunThenTheNextStageWithTheHpCarried()
	{
		InGameManager game = StartMatch();
		BossBehaviour first = Boss(game, "First", 45);
		first.Damage(first.GetInfo.HP);
		BossBehaviour last = Boss(game, "Last", 3);
		WaitUntil(() => game.Player.GetInfo.HP < game.Player.GetInfo.MaxHP || game.Player.Damage(40f) && false, 12);
		last.Damage(last.GetInfo.HP);
		Assert.Equal(0.5f, Time.timeScale);

		// After its fall the bonus panel starts the run of coins at bonus speed.
		WaitUntil(() => Game.Screen.Contains("Bonus: <bonus_noti>"), 3);
		WaitUntil(() => ItemManager.Instance.IsBounsEvent, 3);
		Assert.Null(game.Boss);
		Assert.Equal(StaticData.BounsScale, Time.timeScale);
		int coin = game.Coin;
		WaitUntil(() => game.Coin > coin, 5);

		// When the coins are gone the next stage loads with the HP carried plus the recovery.
		WaitUntil(() => game.Stage == 2 && game.Player != null, 20);
		Assert.Contains("StageNum: 2", Panel("StageStartPanel"));
		PlayerStatsInfo hp = game.Player.GetInfo;
		Assert.True(game.PlayerHP < hp.MaxHP);
		Assert.Equal(Math.Min(hp.MaxHP, game.PlayerHP + hp.MaxHP * StaticData.NextStageRecoveryHP), hp.HP);
		Game.Do("wait 3");
		Assert.True(Meter > 600 + 80);
	}

	[Fact]
	public void BelowHalfHpTheLastBossLeapsFollowsThePlayerEvenRightBelowAndLandsBackAfterItsSlam()
	{
		InGameManager game = StartMatch();
		BossBehaviour first = Boss(game, "First", 45);
		first.Damage(first.GetInfo.HP);
		BossBehaviour last = Boss(game, "Last", 3);
		last.Damage(last.GetInfo.MaxHP * 0.6f);

		// It climbs over several frames; up in the air it follows the player, here standing right
		// below it, then slams down, with the player almost level, onto the ground and no further.
		Func<bool> heal = () => { game.Player.Recovery(1); return false; };
		WaitUntil(() => heal() || last.PositionY > 1, 25);
		Assert.True(last.PositionY < 14);
		WaitUntil(() => heal() || Math.Abs(last.PositionY - 15) < 0.01f && last.PositionZ < 1.01f, 25);
		game.Player.PositionX = last.PositionX;
		WaitUntil(() => heal() || last.CurrentCharacterState == CharacterState.Dash_C_AttackState, 8);
		game.Player.PositionX = last.PositionX + 0.001f;
		float lowest = last.PositionY;
		WaitUntil(() => heal() || (lowest = Math.Min(lowest, last.PositionY)) < -1 || last.CurrentCharacterState == CharacterState.DashBackState, 8);
		Assert.True(lowest > -1);
		WaitUntil(() => heal() || !last.IsNotDamage, 3);
		Game.Do("wait 0.5");
		Assert.True(last.gameObject.activeInHierarchy);
		Assert.Equal(0, last.PositionY, 1);
		Assert.InRange(last.PositionZ, 15, 50);
	}

	[Fact]
	public void TheBossesOfTheLastStageOfTheFirstCycleHaveNoLevelGrowth()
	{
		Game.Start("returning-player");
		Game.Do("click StartBtn", "wait 3");
		InGameManager.Instance.Stage = StaticData.MaxStage - 1;
		Game.Do("click StartBtn", "click StartBtn");
		WaitUntil(() => Application.loadedLevelName == "Game" && Game.Screen.Contains("[InGamePanel]"));
		BossBehaviour[] bosses = EnemyManager.Instance.gameObject.GetComponentsInChildren<BossBehaviour>(true);
		Assert.Equal(2, bosses.Length);
		foreach (BossBehaviour boss in bosses)
		{
			BossType type = boss is BossVehiclesBehaviour ? BossType.First : BossType.Last;
			Assert.Equal(DataManager.Instance.GetBossCharacterStats(StaticData.MaxStage, type).HP, boss.GetInfo.MaxHP);
		}
	}

	[Fact]
	public void DeathCountsDownContinueRevivesQuitShowsTheResultAndDoneTheLobbyWithTheNewTotals()
	{
		InGameManager game = StartMatch();
		WaitUntil(() => game.KillCount >= 1);
		Die(game);
		Assert.Contains("Count: <c_count_9>", Panel("ContinuePanel"));
		Assert.Contains("ContinueBtn/Lupy: 10", Panel("ContinuePanel"));
		Assert.Equal(0, Time.timeScale);
		Game.Do("wait 1.5");
		Assert.Contains("Count: <c_count_8>", Panel("ContinuePanel"));

		// Continue spends 10 lupy and revives the player, who plays on.
		Game.Do("click ContinueBtn", "wait 0.5");
		Assert.Equal(40u, PlayerInfoManager.Instance.lupy);
		Assert.Equal(40, s_account.lupy);
		Assert.DoesNotContain("[ContinuePanel]", Game.Screen);
		Assert.Equal(1, Time.timeScale);
		Assert.True(game.Player.isAlive());
		Assert.Equal(game.Player.GetInfo.MaxHP, game.Player.GetInfo.HP);
		float meter = Meter;
		Game.Do("wait 3");
		Assert.True(Meter > meter + 60);

		// Quit: the result counts the run's kills, lupy, exp, coin and score.
		Die(game);
		int kills = (int)game.KillCount, exp = (int)game.Exp;
		uint coin = PlayerInfoManager.Instance.coin;
		int score = (int)(game.m_fAddDistance - EnemyManager.Instance.PositionZ) + game.Stage + exp;
		Game.Do("click QuitBtn", "wait 5");
		string result = Panel("ResultPanel");
		Assert.Contains("Kill: " + kills, result);
		Assert.Contains("Lupy: " + game.Lupy, result);
		Assert.Contains("GetExp: " + exp, result);
		Assert.Contains("Coin: " + game.Coin.ToString("#,##0"), result);
		Assert.Contains("Score: " + score.ToString("#,##0"), result);
		Assert.Contains("BestScore: 1,800", result);
		Assert.DoesNotContain("NewRecord", result);
		Assert.Contains("Lv: LV 3", result);

		// Done: the lobby's info bar shows the new totals.
		Game.Do("click DoneBtn", "wait 2");
		Assert.Equal("UI", Application.loadedLevelName);
		string info = Panel("BasicInfo");
		Assert.Contains("CoinLabel: " + (coin + game.Coin).ToString("#,##0"), info);
		Assert.Contains("LupyLabel: " + (40 + game.Lupy), info);
		Assert.Equal(350 + exp, (int)PlayerInfoManager.Instance.exp);
		Assert.Equal(120 + kills, s_account.killCount);
	}

	[Fact]
	public void ContinueIsRefusedWithTooLittleLupyAndTheCountdownsEndQuits()
	{
		InGameManager game = StartMatch();
		s_account.lupy = 5;
		Die(game);
		Game.Do("click ContinueBtn", "wait 0.5");
		Assert.Contains("Description: Not enough Lupy.", Panel("MessagePopUpPanel"));
		Assert.Contains("[ContinuePanel]", Game.Screen);
		Assert.False(game.Player.isAlive());
		Assert.Equal(5, s_account.lupy);
		Game.Do("click MessagePopUpPanel/OkBtn", "wait 9");
		Assert.DoesNotContain("[ContinuePanel]", Game.Screen);
		Assert.Contains("[ResultPanel]", Game.Screen);
	}

	[Fact]
	public void PauseStopsThePlayResumeCountsDownAndGiveUpRefundsTheUsedItems()
	{
		InGameManager game = StartMatch(4);
		Game.Do("click ItemBtn0", "click ItemBtn0");
		Assert.Equal(4, PlayerInfoManager.Instance.GetItemCount(4));

		Game.Do("click PauseBtn", "wait 0.1");
		Assert.Equal(0, Time.timeScale);
		float meter = Meter;
		Game.Do("wait 1");
		Assert.Equal(meter, Meter);
		Game.Do("click ResumeBtn", "wait 1.2");
		Assert.Contains("Count: 2", Panel("PausePanel"));
		Assert.Equal(meter, Meter);
		Game.Do("wait 2");
		Assert.DoesNotContain("[PausePanel]", Game.Screen);
		Assert.Equal(1, Time.timeScale);
		Game.Do("wait 1");
		Assert.True(Meter > meter + 20);

		// Give up asks first; then the lobby with the grenade back.
		Game.Do("click PauseBtn", "click QuitBtn");
		Assert.Contains("Text: Give up this game?", Panel("ConfirmationPopupPanel"));
		Game.Do("click ConfirmationPopupPanel/OkBtn", "wait 2");
		Assert.Equal("UI", Application.loadedLevelName);
		Assert.Equal(5, PlayerInfoManager.Instance.GetItemCount(4));
	}

	[Fact]
	public void ANewRecordAndEnoughExpShowTheLevelUpPanelBeforeTheLobby()
	{
		// A one-shot kill pays its whole damage as exp: 350 + 2,000 passes level 7 (2,100).
		InGameManager game = StartMatch();
		EnemyBaseBehaviour enemy = null;
		WaitUntil(() => (enemy = EnemyManager.Instance.ActiveObjects.Where(go => go.activeSelf).Select(go => go.GetComponentInChildren<EnemyBaseBehaviour>())
			.FirstOrDefault(e => e.GetInfo.HP == e.GetInfo.MaxHP)) != null);
		enemy.Damage(2000f);
		Die(game);
		Game.Do("click QuitBtn", "wait 4.5");
		string result = Panel("ResultPanel");
		Assert.Contains("NewRecord: <new_record>", result);
		Assert.Contains("Message: New record!", Panel("DialogPopUpPanel"));
		Assert.Contains("Lv: LV 7", result);

		// Done shows the four levels' gains and rewards first; OK goes to the lobby.
		Game.Do("click DoneBtn");
		string levelUp = Panel("LevelupPanel");
		Assert.Contains("Lv: 7", levelUp);
		Assert.Contains("LvSprite: <lv_07>", levelUp);
		Assert.Contains("Char/HP: +20%", levelUp);
		Assert.Contains("Coin: + 9,000", levelUp);
		Assert.Contains("Lupy: + 18", levelUp);
		Game.Do("click LevelupPanel/OkBtn", "wait 2");
		Assert.Equal("UI", Application.loadedLevelName);
		Assert.Contains("LvLabel: LV 7", Panel("BasicInfo"));
		Assert.Equal(7, s_account.level);
	}
}
