// Tests of the game scene: the returning player (Lukas with the M4A1, 5 grenades and
// 2 heals) starts a match and plays stage 1 (src/Resources/Table/Stage/Stage1.json).
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class InGameTests
{
	#region Helpers

	/// <summary>
	/// Logs in (owning one of each of the active items not owned yet), equips them as the ready
	/// panel's item popup does, presses start twice in the lobby (ready, then startPlayPage, the
	/// bullet effect and LoadScene "Game") and waits for the player.
	/// </summary>
	static InGameManager StartMatch(params int[] activeItems)
	{
		GameServer.Player account = Game.Start("returning-player").Account("returning-player");
		foreach (int idx in activeItems)
		{
			account.items.TryAdd(idx, 1);
		}
		Game.Do("click StartBtn", "wait 3");
		foreach (int idx in activeItems)
		{
			Assert.Equal(1, PlayerInfoManager.Instance.EquipActiveItem(DataManager.Instance.GetItemInfo(idx).Value));
		}
		Game.Do("click StartBtn", "click StartBtn");
		WaitUntil(() => Application.loadedLevelName == "Game" && UnityEngine.Object.FindObjectOfType<PlayerBehaviour>() != null);
		return InGameManager.Instance;
	}

	static string Label(string path)
	{
		return Game.Get<UILabel>(path).text;
	}

	static float Meter
	{
		get { return float.Parse(Label("InGamePanel/Meter").TrimEnd('M').Replace(",", string.Empty)); }
	}

	/// <summary>
	/// The body (EnemyBaseBehaviour) of each active enemy.
	/// </summary>
	static EnemyBaseBehaviour[] Enemies(string name)
	{
		return EnemyManager.Instance.ActiveObjects.Where(go => go.name == name && go.activeSelf).Select(go => go.GetComponentInChildren<EnemyBaseBehaviour>()).ToArray();
	}

	static GameObject ActiveItem(Func<GameObject, bool> match)
	{
		return ItemManager.Instance.ActiveObjects.FirstOrDefault(go => go.activeSelf && match(go));
	}

	#endregion

	[Fact]
	public void TheStageBannerComesFirstThenTheHudWhileTheGroundStreams()
	{
		InGameManager game = StartMatch(4);
		PlayerBehaviour player = game.Player;
		Assert.Contains("[StageStartPanel]\n  StageNum: 1", Game.Screen.Replace("\r", string.Empty));
		Assert.Equal("Lukas", player.name);
		Game.Do("wait 0.1");
		Assert.Equal(player.m_ArmObject.position, player.m_WeponObject.position);
		Assert.Equal("M4A1", player.m_WeponObject.name);

		Game.Do("wait 2.5");
		string screen = Game.Screen;
		Assert.DoesNotContain("[StageStartPanel]", screen);
		Assert.Contains("[InGamePanel]", screen);
		Assert.Contains("PlayerInfo/HP: [1]", screen);
		Assert.Contains("ItemBtn0/Count: 5", screen);
		Assert.Contains("PlayerInfo/Picture: <profile_lukas>", screen);
		float meter = Meter;
		Game.Do("wait 1");
		Assert.InRange(Meter - meter, 29, 31);

		// Past the first tile (80 m) the oldest tile went to the front: 4 tiles, the last at 4 * 80.
		Transform ground = StageManager.Instance.transform.Find("Ground");
		Assert.InRange(-ground.position.z - Meter, -1, 1);
		Transform[] tiles = ground.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
		Assert.Equal(4, tiles.Length);
		Assert.Equal(320, tiles.Max(t => t.localPosition.z));
	}

	[Fact]
	public void ArrowsMoveWithinTheLaneADoublePressRollsAndThePlayerFiresAndAims()
	{
		PlayerBehaviour player = StartMatch().Player;
		Game.Do("wait 2.5");
		Func<GameObject[]> bullets = () => ObjectManager.Instance.ActiveObjects.Where(go => go.activeSelf && go.name == "PlayerBullet_LM4A1_1").ToArray();
		Assert.NotEmpty(bullets());

		// The aim toggle raises the aim of the next shot (one that has just left the muzzle); a
		// downward flick lowers it again.
		Func<float> aim = () =>
		{
			WaitUntil(() => bullets().Any(b => b.transform.position.z < 4), 1);
			return bullets().First(b => b.transform.position.z < 4).transform.forward.y;
		};
		Assert.True(aim() < 0.1f);
		Game.Do("click AimBtn", "wait 0.3");
		Assert.True(aim() > 0.2f);
		Game.Do("touch 640 600", "wait 0.1", "untouch 640 300", "wait 0.3");
		Assert.False(Game.Get<UIToggle>("AimBtn").value);
		Assert.True(aim() < 0.1f);

		Game.Do("press RightBtn", "wait 1");
		Assert.Equal(CharacterState.RightMoveAttackState, player.CurrentCharacterState);
		Assert.Equal(StaticData.MAXPosX, player.PositionX);
		Game.Do("release RightBtn");
		Assert.Equal(CharacterState.ForwardMoveAttackState, player.CurrentCharacterState);

		Game.Do("press LeftBtn", "release LeftBtn");
		Assert.InRange(player.PositionX, 4, 4.9f);
		Game.Do("press LeftBtn");
		Assert.Equal(CharacterState.LeftRollState, player.CurrentCharacterState);
		Assert.False(player.Damage(10f));
		float x = player.PositionX;
		Game.Do("wait 0.3");
		Assert.InRange((x - player.PositionX) / 0.3f / player.GetInfo.MoveSpeed, 1.25f, 1.35f);
		Game.Do("wait 0.3");
		Assert.Equal(CharacterState.LeftMoveAttackState, player.CurrentCharacterState);
	}

	[Fact]
	public void StageEnemiesComeByMeterMoveByPatternDieAndDropCoins()
	{
		InGameManager game = StartMatch();
		WaitUntil(() => Enemies("enemy_A").Length > 0);
		EnemyBaseBehaviour first = Enemies("enemy_A")[0];
		Assert.InRange(-EnemyManager.Instance.PositionZ, 10, 12);
		Assert.Empty(Enemies("enemy_B"));
		float z = first.PositionZ;
		Game.Do("wait 0.5");
		Assert.InRange(z - first.PositionZ, 17, 18);

		// The LR enemy (meter 160) holds its distance (50 before the map's move) and sweeps across.
		WaitUntil(() => Enemies("enemy_B").Length > 0);
		Assert.InRange(-EnemyManager.Instance.PositionZ, 60, 62);
		EnemyBaseBehaviour sweeper = Enemies("enemy_B")[0];
		Game.Do("wait 0.1");
		Vector3 at = sweeper.Position;
		Game.Do("wait 0.2");
		Assert.Equal(at.z, sweeper.PositionZ, 3);
		Assert.InRange(Math.Abs(sweeper.PositionX - at.x), 1, 5);

		// Bullets kill the first one (under the stage banner); it drops a coin that flies to the player.
		WaitUntil(() => !first.isAlive());
		Assert.Equal(1, game.KillCount);
		Assert.True(game.Exp >= first.GetInfo.MaxHP);
		WaitUntil(() => game.Coin > 0, 5);
		Assert.Equal("10", Label("InGamePanel/Coin"));

		// The HUD counts the next kill; enemy fire lowers the HP bar.
		WaitUntil(() => game.KillCount >= 2);
		Assert.Equal(game.KillCount.ToString(), Label("InGamePanel/Kill"));
		WaitUntil(() => Game.Get<UISlider>("PlayerInfo/HP").value < 1);
		Assert.True(game.Player.GetInfo.HP < game.Player.GetInfo.MaxHP);

		// Every 15 s a wave of soldiers comes down by parachute; a landed parachute stays for its
		// landing (0.5 s).
		WaitUntil(() => ObjectManager.Instance.ActiveObjects.Any(go => go.activeSelf && go.name == "Parachute_enemy"), 20);
		Assert.Contains(Enemies("enemy_A").Concat(Enemies("enemy_B")), e => e.PositionY > 1);
		GameObject landed = null;
		WaitUntil(() => (landed = ObjectManager.Instance.ActiveObjects.FirstOrDefault(go => go.activeSelf && go.name == "Parachute_enemy"
			&& go.GetComponent<Animator>().GetCurrentAnimatorStateInfo(1).IsName("landing"))) != null, 5);
		Game.Do("wait 0.3");
		Assert.True(landed.activeSelf);
		Game.Do("wait 0.5");
		Assert.False(landed.activeSelf);

		// An R_FLR_L soldier comes in from its side and zigzags about 2 units off the centre.
		EnemyBaseBehaviour zigzag = EnemyManager.Instance.SpawnEnemy("enemy_C", Vector3.forward * 40, EnemyPatternType.R_FLR_L, true).GetComponentInChildren<EnemyBaseBehaviour>();
		zigzag.IsNotDamage = true;
		for (int i = 0; i < 10; i++)
		{
			Game.Do("wait 0.1");
			Assert.InRange(zigzag.PositionX, -3.5f, -0.5f);
		}
	}

	[Fact]
	public void ABoxBreaksAndDropsItsItem()
	{
		StartMatch();
		WaitUntil(() => ActiveItem(go => go.name == "DropBox") != null);
		GameObject box = ActiveItem(go => go.name == "DropBox");
		string[] drops = { "item_hp", "item_shield", "item_power", "item_laser", "item_bike" };
		WaitUntil(() => !box.activeSelf);
		GameObject drop = ActiveItem(go => drops.Contains(go.name));
		Assert.Equal(box.transform.position.x, drop.transform.position.x, 0);
	}

	[Fact]
	public void GrenadeHitsEnemiesNearWhereItLandsAndAnEmptyItemOpensTheBuyPopup()
	{
		InGameManager game = StartMatch(4, 1);
		Game.Do("wait 2.5");

		// The enemy at x 3 walks outside the bullets' lane; the grenade lands about 50 m ahead.
		WaitUntil(() => Enemies("enemy_A").Any(e => e.PositionX == 3 && e.PositionZ < 92));
		EnemyBaseBehaviour target = Enemies("enemy_A").Single(e => e.PositionX == 3);
		Assert.Equal(target.GetInfo.MaxHP, target.GetInfo.HP);
		Game.Do("click ItemBtn0", "click ItemBtn0");
		Assert.Equal("4", Label("ItemBtn0/Count"));
		Assert.Equal(4, PlayerInfoManager.Instance.GetItemCount(4));
		WaitUntil(() => ActiveItem(go => go.name == "Grenade") == null, 2);
		Assert.False(target.isAlive());
		Assert.Equal(1, game.UseItemCount[0]);

		// Heal twice (5 s cooldown), then the empty button pauses and offers to buy.
		Game.Do("click ItemBtn1", "wait 5.1", "click ItemBtn1", "wait 5.1");
		Assert.Equal("0", Label("ItemBtn1/Count"));
		Game.Do("click ItemBtn1");
		string screen = Game.Screen;
		Assert.Contains("[PausePanel]", screen);
		Assert.Contains("Text: Buy Heal?", screen);
		Assert.Equal(0, Time.timeScale);
		Game.Do("click CoinBuyBtn", "wait 0.5");
		Assert.Equal("1", Label("ItemBtn1/Count"));
	}

	[Fact]
	public void EachPickupTakesEffectWhenThePlayerPassesIt()
	{
		InGameManager game = StartMatch();
		Game.Do("wait 2.5");
		PlayerBehaviour player = game.Player;
		Func<string, string> take = name =>
		{
			ItemManager.Instance.SpawnItem(name, player.Position + Vector3.forward * 2);
			Game.Do("wait 0.3");
			return Game.Screen;
		};
		int coin = game.Coin;
		take("item_point");
		Assert.Equal(coin + 10, game.Coin);
		take("item_lupy");
		Assert.Equal(1, game.Lupy);
		player.Damage(50f);
		float hp = player.GetInfo.HP;
		take("item_hp");
		Assert.True(player.GetInfo.HP > hp);

		// The weapon and the bike show the sub bar; invincibility outranks the bike and ends it.
		Assert.Contains("SubHP/Picture: <icon_item_laser>", take("item_laser"));
		Assert.Contains(ObjectManager.Instance.ActiveObjects, go => go.name == "laser_Lukas");
		Assert.Contains("SubHP/Picture: <icon_item_bike>", take("item_bike"));
		Assert.True(player.isRide);
		Assert.Contains("SubHP/Picture: <icon_s_power>", take("item_power"));
		Assert.False(player.isRide);
		Assert.Contains(ObjectManager.Instance.ActiveObjects, go => go.name == "super_gun_Lukas");
		hp = player.GetInfo.HP;
		Assert.True(player.Damage(20f));
		Assert.Equal(hp, player.GetInfo.HP);

		// A shield takes a hit in place of the HP.
		take("item_shield");
		Assert.Equal(30, player.GetShieldHP);
		Game.Do("wait 5");
		float shield = player.GetShieldHP;
		Assert.True(player.Damage(20f));
		Assert.Equal(shield - 1, player.GetShieldHP);
		Assert.Equal(hp, player.GetInfo.HP);
	}

	[Fact]
	public void MissileAndHeavenGunneryStrikeEveryEnemyAndTheShieldButtonShields()
	{
		InGameManager game = StartMatch(5, 6, 2);
		Func<EnemyBaseBehaviour[]> alive = () => EnemyManager.Instance.ActiveObjects.Where(go => go.activeSelf)
			.Select(go => go.GetComponentInChildren<EnemyBaseBehaviour>()).Where(e => e.isAlive()).ToArray();
		Game.Do("wait 4");
		EnemyBaseBehaviour[] before = alive();
		Assert.NotEmpty(before);
		Game.Do("click ItemBtn0");
		Assert.Equal("0", Label("ItemBtn0/Count"));
		WaitUntil(() => ActiveItem(go => go.name == "Missile") == null, 3);
		Assert.DoesNotContain(before, e => e.isAlive());

		// Its first strike (150) also breaks boxes of 100 HP and clears enemy bullets, two of each
		// side by side in their pool's list.
		WaitUntil(() => Enemies("Jeep").Length > 0);
		before = alive();
		GameObject[] bullets = { ObjectManager.Instance.PopObject("EnemyBulltet"), ObjectManager.Instance.PopObject("EnemyBulltet") };
		GameObject[] boxes = { ItemManager.Instance.SpawnItem("DropBox", new Vector3(-2, 0, 40)), ItemManager.Instance.SpawnItem("DropBox", new Vector3(2, 0, 40)) };
		foreach (GameObject bullet in bullets)
		{
			bullet.GetComponent<Bullet>().FireSet(0, 0, Vector3.zero);
			bullet.transform.position = new Vector3(0, 1, 30);
		}
		foreach (GameObject box in boxes)
		{
			box.GetComponent<DropBox>().m_iHP = 100;
		}
		Game.Do("click ItemBtn1");
		WaitUntil(() => !bullets[0].activeSelf, 4);
		Assert.False(bullets[1].activeSelf);
		Assert.DoesNotContain(boxes, box => box.activeSelf);
		WaitUntil(() => ActiveItem(go => go.name == "HeavenGunnery") == null, 4);
		Assert.DoesNotContain(before, e => e.isAlive());

		Game.Do("click ItemBtn2");
		Assert.Equal(30, game.Player.GetShieldHP);
		Assert.Equal(new[] { 1, 1, 1 }, game.UseItemCount);
	}
}
