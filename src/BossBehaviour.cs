/*
 * Runs a boss enemy. It adds two boss patterns and a chain of dash states to the shared state
 * machine. It fires its weapons in a coroutine that holds an event flag while it runs, and it
 * summons extra enemies in two timed loops that run side by side. Stats, summon timings and the
 * pattern come from SetDataLevel, so they should be loaded before StartSummon or BossAppear uses
 * them. SetTrailEvent turns on the dash trails for a dash type, Update moves them through
 * DashTrailAction each frame, and ReleaseTrailEvent hides them again.
 */
using System;
using System.Collections;
using UnityEngine;

public class BossBehaviour : EnemyBaseBehaviour
{
	/// <summary>
	/// DashA moves the first m_Hands.Length entries to the hands and DashBC moves only entry 0, so
	/// this array needs at least as many entries as m_Hands when dash type 0 is used.
	/// </summary>
	public Transform[] m_Trails;

	public Transform[] m_Hands;

	/// <summary>
	/// SetTrailEvent picks this per-frame trail follower; it is null when no dash trail is active,
	/// and Update then skips it.
	/// </summary>
	private Action DashTrailAction;

	/// <summary>
	/// Seconds between waves of mixed enemies; zero turns that summon loop off.
	/// </summary>
	private float m_fSummonTime;

	/// <summary>
	/// Each character is picked at random as the suffix of an enemy_ prefab name, so it must not be
	/// empty while m_fSummonTime is nonzero.
	/// </summary>
	private string m_strSummonChar;

	/// <summary>
	/// Seconds between waves of enemy_A pairs; zero turns that loop off.
	/// </summary>
	private float m_fSummonTimeOnlyA;

	/// <summary>
	/// True while StartFireIEnumerator runs; GetIsEvent exposes it.
	/// </summary>
	private bool m_isEvent;

	/// <summary>
	/// Chooses the stats row that SetDataLevel loads; subclasses assign it before calling
	/// base.Awake.
	/// </summary>
	protected BossType bType = BossType.Last;

	public override bool GetIsEvent
	{
		get
		{
			return this.m_isEvent;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// Trails stay hidden until a dash calls SetTrailEvent.
		this.DisableTrail();
	}

	protected override void InitPattern()
	{
		base.AddPattern<EnemyPattern_Boss1>(EnemyPatternType.Boss1);
		base.AddPattern<EnemyPattern_Boss2>(EnemyPatternType.Boss2);
	}

	private void EventStart()
	{
		this.m_isEvent = true;
	}

	private void EventEnd()
	{
		this.m_isEvent = false;
	}

	public override void StartFire()
	{
		base.StartCoroutine(this.StartFireIEnumerator());
	}

	/// <summary>
	/// Fires through BaseFire and then tells the current pattern that the event has ended.
	/// </summary>
	private IEnumerator StartFireIEnumerator()
	{
		this.m_isEvent = true;
		Coroutine fireCoroutine = null;
		if (this.m_WeponObject)
		{
			fireCoroutine = base.StartCoroutine(base.BaseFire(this.m_WeponObject, null));
		}
		// When both weapons exist, the sub-weapon's coroutine replaces fireCoroutine, so the wait
		// below covers only that one.
		if (this.m_SubWepon)
		{
			fireCoroutine = base.StartCoroutine(base.BaseFire(this.m_SubWepon, null));
		}
		if (fireCoroutine != null)
		{
			yield return fireCoroutine;
		}
		// SetEventEnd goes to the current pattern only if the boss survived the volley.
		if (this.isAlive())
		{
			this.m_EnemyPattern[this.Pattern].SetEventEnd();
		}
		this.m_isEvent = false;
		yield break;
	}

	protected override void RegistEvent()
	{
		// Boss states and transitions are added before the base registration runs.
		this.AddBossRegistEvent();
		base.RegistEvent();
	}

	protected virtual void AddBossRegistEvent()
	{
		// Each dash state is a component added to this GameObject and keyed by its CharacterState.
		base.m_StateFSM.AddState(CharacterState.Dash_AngryState, base.gameObject.AddComponent<EnemyDash_AngryState>());
		base.m_StateFSM.AddState(CharacterState.Dash_A_ReadyState, base.gameObject.AddComponent<EnemyDash_A_ReadyState>());
		base.m_StateFSM.AddState(CharacterState.Dash_A_AttackState, base.gameObject.AddComponent<EnemyDash_A_AttackState>());
		base.m_StateFSM.AddState(CharacterState.Dash_B_ReadyState, base.gameObject.AddComponent<EnemyDash_B_ReadyState>());
		base.m_StateFSM.AddState(CharacterState.Dash_B_AttackState, base.gameObject.AddComponent<EnemyDash_B_AttackState>());
		base.m_StateFSM.AddState(CharacterState.Dash_C_ReadyState, base.gameObject.AddComponent<EnemyDash_C_ReadyState>());
		base.m_StateFSM.AddState(CharacterState.Dash_C_AttackState, base.gameObject.AddComponent<EnemyDash_C_AttackState>());
		base.m_StateFSM.AddState(CharacterState.DashBackState, base.gameObject.AddComponent<EnemyDash_BackState>());
		base.m_ActionList.Add(CharacterAction.Dash_AngryAction);
		base.m_ActionList.Add(CharacterAction.DashBackAction);
		base.m_StateList.Add(CharacterState.Dash_AngryState);
		base.m_StateList.Add(CharacterState.DashBackState);
		// Three chains start at Dash_AngryState, one each for A, B and C. For A the path is Angry,
		// then A_Ready through Dash_A_ReadyAction, then A_Attack through Dash_A_AttackAction, then
		// DashBackState through DashBackAction.
		base.m_StateFSM.RegistEvent(CharacterState.Dash_AngryState, CharacterAction.Dash_A_ReadyAction, CharacterState.Dash_A_ReadyState);
		base.m_StateFSM.RegistEvent(CharacterState.Dash_A_ReadyState, CharacterAction.Dash_A_AttackAction, CharacterState.Dash_A_AttackState);
		base.m_StateFSM.RegistEvent(CharacterState.Dash_A_AttackState, CharacterAction.DashBackAction, CharacterState.DashBackState);
		base.m_StateFSM.RegistEvent(CharacterState.Dash_AngryState, CharacterAction.Dash_B_ReadyAction, CharacterState.Dash_B_ReadyState);
		base.m_StateFSM.RegistEvent(CharacterState.Dash_B_ReadyState, CharacterAction.Dash_B_AttackAction, CharacterState.Dash_B_AttackState);
		base.m_StateFSM.RegistEvent(CharacterState.Dash_B_AttackState, CharacterAction.DashBackAction, CharacterState.DashBackState);
		base.m_StateFSM.RegistEvent(CharacterState.Dash_AngryState, CharacterAction.Dash_C_ReadyAction, CharacterState.Dash_C_ReadyState);
		base.m_StateFSM.RegistEvent(CharacterState.Dash_C_ReadyState, CharacterAction.Dash_C_AttackAction, CharacterState.Dash_C_AttackState);
		base.m_StateFSM.RegistEvent(CharacterState.Dash_C_AttackState, CharacterAction.DashBackAction, CharacterState.DashBackState);
	}

	public virtual void BossAppear()
	{
		// Registers this object as the current boss, then takes the parent out of its own parent
		// so the parent moves on its own.
		SingletonObject<InGameManager>.Instance.Boss = this;
		base.transform.parent.parent = null;
		this.m_EnemyPattern[this.Pattern].SetFireDelay(this.GetInfo.FireDelay);
		Singleton<StringCommandManager>.Instance.Execute(GamePanel.AppearBossHPCommand);
		// The parent is placed 30 units along forward before AppearSetting runs with the current
		// pattern.
		base.transform.parent.position = Vector3.forward * 30f;
		this.AppearSetting(this.Pattern, true, 0f);
	}

	public void StartSummon()
	{
		// Starts two independent loops, one for mixed enemies and one for enemy_A pairs; a loop
		// whose interval is zero ends at once.
		base.StartCoroutine(this.SummonEnemy(this.m_fSummonTime, false));
		base.StartCoroutine(this.SummonEnemy(this.m_fSummonTimeOnlyA, true));
	}

	private IEnumerator SummonEnemy(float fSummonTime, bool isOnlyA)
	{
		if (fSummonTime == 0f)
		{
			yield break;
		}
		yield return new WaitForSeconds(fSummonTime);
		EnemyPatternType[] _pattern = new EnemyPatternType[]
		{
			EnemyPatternType.LR,
			EnemyPatternType.LR2,
			EnemyPatternType.D_F
		};
		EnemyPatternType[] _patternOnlyA = new EnemyPatternType[]
		{
			EnemyPatternType.R_F,
			EnemyPatternType.F_S_F,
			EnemyPatternType.LR2
		};
		// Checks every frame and ends only once the boss is dead; while the existing state check
		// skips a frame, it never reaches the death check.
		for (;;)
		{
			yield return null;
			// States from Dash_A_ReadyState on pause summoning without ending the loop; this relies on
			// CharacterState's numeric order.
			if ((int)base.m_StateFSM.Current_State >= (int)CharacterState.Dash_A_ReadyState)
			{
				continue;
			}
			if (!this.isAlive())
			{
				break;
			}
			if (isOnlyA)
			{
				// Picks one pattern for the whole wave.
				EnemyPatternType type = _patternOnlyA[UnityEngine.Random.Range(0, _patternOnlyA.Length)];
				// The int upper bound of Random.Range is exclusive, so count is 2 or 3.
				int count = UnityEngine.Random.Range(2, 4);
				// Spaces the pairs: with count 2, i=0 spawns at plus and minus MAXPosX and i=1 at
				// plus and minus (MAXPosX - intervalX) from createPos.
				float intervalX = StaticData.MAXPosX / count;
				int i = 0;
				while (i < count)
				{
					// For LR2 waves each pair waits half a second, which staggers the pairs.
					if (type == EnemyPatternType.LR2)
					{
						yield return new WaitForSeconds(0.5f);
					}
					// If the boss dies mid-wave, the remaining pairs are skipped and the outer
					// loop stops at its next death check.
					if (!this.isAlive())
					{
						break;
					}
					// The spawn origin is 10 units ahead of the boss on Z and uses the negated
					// boss X.
					Vector3 createPos = Vector3.forward * (10f + this.PositionZ) + Vector3.right * -this.PositionX;
					SingletonObject<EnemyManager>.Instance.SpawnEnemy("enemy_A", createPos + Vector3.right * (StaticData.MAXPosX - intervalX * i), type, true);
					SingletonObject<EnemyManager>.Instance.SpawnEnemy("enemy_A", createPos + Vector3.right * (-StaticData.MAXPosX + intervalX * i), type, false);
					i++;
				}
			}
			else
			{
				// Spawns one enemy on each side at plus and minus MAXPosX, offset by the negated
				// boss X; each gets its own random type character and random pattern from
				// _pattern.
				SingletonObject<EnemyManager>.Instance.SpawnEnemy(string.Format("enemy_{0}", this.m_strSummonChar[UnityEngine.Random.Range(0, this.m_strSummonChar.Length)]), Vector3.forward * this.PositionZ + Vector3.right * (StaticData.MAXPosX - this.PositionX), _pattern[UnityEngine.Random.Range(0, _pattern.Length)], true);
				SingletonObject<EnemyManager>.Instance.SpawnEnemy(string.Format("enemy_{0}", this.m_strSummonChar[UnityEngine.Random.Range(0, this.m_strSummonChar.Length)]), Vector3.forward * this.PositionZ + Vector3.right * (-StaticData.MAXPosX - this.PositionX), _pattern[UnityEngine.Random.Range(0, _pattern.Length)], false);
			}
			// This wait runs after every wave, including a wave cut short by death.
			yield return new WaitForSeconds(fSummonTime);
		}
		yield break;
	}

	public override bool Damage(float damage)
	{
		bool result;
		// The HP bar refreshes only when base Damage accepted the hit.
		if (base.Damage(damage))
		{
			Singleton<StringCommandManager>.Instance.Execute(GamePanel.UpdateBossHPCommand);
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	protected override void DIe()
	{
		base.DIe();
		this.BossDieEvent();
	}

	protected virtual void BossDieEvent()
	{
		// EnemyManager.BossDie is handed to Utility.AnimationEndCheck together with the dead
		// animation on layer 0.
		Utility.AnimationEndCheck(this.animator, "dead", new Action(SingletonObject<EnemyManager>.Instance.BossDie), 0);
		PlayerBehaviour player = SingletonObject<InGameManager>.Instance.Player;
		// The player is made immune and global time is halved as the boss dies.
		player.IsNotDamage = true;
		Time.timeScale = 0.5f;
		SingletonObject<SoundManager>.Instance.PlayFX("snd_mission_success", null);
		// Sends HideEffect to this GameObject's components; a missing receiver is allowed.
		base.SendMessage("HideEffect", SendMessageOptions.DontRequireReceiver);
	}

	public override void SetDataLevel()
	{
		// Stage numbers wrap around MaxStage. With MaxStage 5, stage 7 loads row (6 % 5) + 1 = 2
		// at level 6 / 5 = 1, so the rows repeat with one more level of growth for each full
		// cycle.
		BossCharacterStats bossCharacterStats = Singleton<DataManager>.Instance.GetBossCharacterStats((SingletonObject<InGameManager>.Instance.Stage - 1) % StaticData.MaxStage + 1, this.bType);
		this.GetInfo.SetData<BossCharacterStats>(bossCharacterStats, (SingletonObject<InGameManager>.Instance.Stage - 1) / StaticData.MaxStage);
		// Fire delay is derived from dashAttack, with a flag set for the First boss type.
		this.GetInfo.ConvertBossFireDelay(bossCharacterStats.dashAttack, this.bType == BossType.First);
		this.Pattern = bossCharacterStats.Pattern;
		this.m_fSummonTime = bossCharacterStats.SummonTime;
		this.m_strSummonChar = bossCharacterStats.SummonChar;
		this.m_fSummonTimeOnlyA = bossCharacterStats.SummonTimeOnlyA;
		this.m_strFireFXName = "gun_Fx_Front";
	}

	/// <summary>
	/// Empty override, so trigger contacts do nothing for bosses.
	/// </summary>
	protected override void OnTriggerEnter(Collider other)
	{
	}

	protected override void Update()
	{
		base.Update();
		if (this.DashTrailAction != null)
		{
			this.DashTrailAction();
		}
	}

	/// <summary>
	/// Empty override, so direction requests are ignored.
	/// </summary>
	protected override void SetDirection(EnemyBasePattern.DirectionType type)
	{
	}

	/// <summary>
	/// Dash type 0 turns on every trail and follows the hands, and types 1 and 2 turn on only trail
	/// 0 and follow the main weapon. Any other value turns on trail 0 and keeps the previous
	/// DashTrailAction.
	/// </summary>
	private void SetTrailEvent(int dashType)
	{
		int trailCount = 1;
		switch (dashType)
		{
		case 0:
			this.DashTrailAction = new Action(this.DashA);
			trailCount = this.m_Trails.Length;
			break;
		case 1:
		case 2:
			this.DashTrailAction = new Action(this.DashBC);
			break;
		}
		for (int i = 0; i < trailCount; i++)
		{
			this.m_Trails[i].gameObject.SetActive(true);
		}
	}

	private void ReleaseTrailEvent()
	{
		// The action is cleared first so Update stops moving trails that are being hidden.
		this.DashTrailAction = null;
		this.DisableTrail();
	}

	private void DisableTrail()
	{
		// Returns early when no trail array is assigned, for example during Awake.
		if (this.m_Trails == null)
		{
			return;
		}
		for (int i = 0; i < this.m_Trails.Length; i++)
		{
			this.m_Trails[i].gameObject.SetActive(false);
		}
	}

	private void DashA()
	{
		for (int i = 0; i < this.m_Hands.Length; i++)
		{
			this.m_Trails[i].position = this.m_Hands[i].position;
		}
	}

	private void DashBC()
	{
		this.m_Trails[0].position = this.m_WeponObject.position;
	}
}
