/*
 * A first-stage boss that rides a vehicle. It replaces the boss patterns with one vehicle pattern,
 * skips the dash states and lights fire points on the vehicle as its HP falls. When it dies it
 * takes the boss named Last from the pool, places it at its own position, returns itself to the
 * enemy pool and summons air units.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BossVehiclesBehaviour : BossBehaviour
{
	public Animator m_rideAni;

	private int m_iFireStack;

	public Transform m_FireTran;

	public List<int> m_iIndexArray;

	protected override void Awake()
	{
		// Set before base.Awake so the base setup sees the First type.
		this.bType = BossType.First;
		base.Awake();
		// Assigned after base.Awake, so it replaces any pattern set during that call.
		this.Pattern = EnemyPatternType.Vehicle_Boss;
		this.m_FireTran = base.transform.GetChild(0).FindChild("eff_Fire");
	}

	protected override void SetViewTran()
	{
	}

	protected override void InitPattern()
	{
		base.AddPattern<EnemyPattern_Vehicle_Boss>(EnemyPatternType.Vehicle_Boss);
	}

	protected override void AddBossRegistEvent()
	{
	}

	public override void BossAppear()
	{
		// The parent is zeroed first, but base.BossAppear then moves it 30 units forward.
		base.transform.parent.position = Vector3.zero;
		base.BossAppear();
		if (this.m_rideAni)
		{
			this.m_rideAni.Play("board", 0);
			this.m_rideAni.Play("board", 1);
		}
		if (this.m_iIndexArray == null)
		{
			this.m_iIndexArray = new List<int>();
		}
		// Resets the fire count and the pool of child indices 0 to 2, so each appearance can light
		// up to three fires.
		this.m_iFireStack = 0;
		this.m_iIndexArray.Clear();
		int[] collection = new int[]
		{
			0,
			1,
			2
		};
		this.m_iIndexArray.AddRange(collection);
		for (int i = 0; i < this.m_FireTran.childCount; i++)
		{
			this.m_FireTran.GetChild(i).gameObject.SetActive(false);
		}
	}

	public override bool Damage(float damage)
	{
		bool result = base.Damage(damage);
		// A fire lights once HP percent falls below VehiclesStartFireEvent minus
		// VehiclesFireInterval times the fires already lit. With 0.8 and 0.2, fires appear below
		// 0.8, then 0.6, then 0.4. This check runs even when the hit was rejected.
		if (StaticData.VehiclesFireInterval * this.m_iFireStack + this.GetInfo.GetHPPercent < StaticData.VehiclesStartFireEvent)
		{
			this.ActiveFire();
			this.m_iFireStack++;
		}
		return result;
	}

	private void ActiveFire()
	{
		if (this.m_iIndexArray.Count == 0)
		{
			return;
		}
		int index = UnityEngine.Random.Range(0, this.m_iIndexArray.Count);
		int childIndex = this.m_iIndexArray[index];
		// While more than one index is left, a child without point in its name is rolled again;
		// the last remaining index is used whatever its name.
		if (!this.m_FireTran.GetChild(childIndex).name.Contains("point") && this.m_iIndexArray.Count > 1)
		{
			this.ActiveFire();
			return;
		}
		// Removing the index keeps any child from being lit twice.
		this.m_iIndexArray.RemoveAt(index);
		this.m_FireTran.GetChild(childIndex).gameObject.SetActive(true);
	}

	protected override void BossDieEvent()
	{
		SingletonObject<EffectManager>.Instance.ShowEffect("ExplosiveGroundBig", base.Position, true, false);
		// Takes the Last boss from the enemy pool and gives it this boss's position.
		BossBehaviour lastBoss = SingletonObject<EnemyManager>.Instance.PopObject("Last").GetComponentInChildren<BossBehaviour>();
		if (lastBoss)
		{
			lastBoss.BossAppear();
		}
		lastBoss.Position = base.Position;
		SingletonObject<EnemyManager>.Instance.Push(base.transform.parent.gameObject, true);
		SingletonObject<EnemyManager>.Instance.SummonAirUnits(true);
	}
}
