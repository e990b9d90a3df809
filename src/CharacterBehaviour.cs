/*
 * Shared base for characters. Awake creates the stats object of type T, lets subclasses fill it in
 * SetDataLevel, then builds the state machine. Start registers the fire effect and collects the
 * child materials that have a _RimColor, so damage can flash their rim. Damage passes through the
 * stats object and either plays the hit reaction and flash or calls DIe. Action and StateCommand
 * drive the state machine, and LateUpdate copies the arm transforms onto the weapons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterBehaviour<T> : BaseMonoBehaviour where T : CharacterStatsInfo, new()
{
	/// <summary>
	/// Fire does nothing unless this is true.
	/// </summary>
	public bool IsAttack;

	protected FSM<CharacterState, CharacterAction, CharacterBehaviour<T>> m_StateFSM;

	/// <summary>
	/// Offset added to the muzzle position in Fire.
	/// </summary>
	protected Vector3 m_vecAddFirePos;

	protected string m_strFireBulletName;

	public string m_strFireFXName;

	/// <summary>
	/// Aim point for bullets; SetBullet adds a random spread along X.
	/// </summary>
	protected Vector3 m_vecTargetPos;

	private GameObject m_ShadowObject;

	public Transform m_WeponObject;

	public Transform m_ArmObject;

	public Transform m_SubWepon;

	public Transform m_SubArm;

	private AnimatorStateInfo attackLayerInfo;

	private List<Material> m_Materials;

	private bool m_isDamaged;

	protected Color m_IdleColor;

	protected float m_IdleColorPower;

	/// <summary>
	/// How fast, per second, rim power sweeps during DamageEffect.
	/// </summary>
	private float m_fFlashingDegree = 50f;

	private Color m_DamagedColor = Color.white;

	public float m_fShadowScale = 1f;

	public bool IsMove
	{
		get;
		set;
	}

	public bool IsNotDamage
	{
		get;
		set;
	}

	public T GetInfo
	{
		get;
		private set;
	}

	public CharacterState CurrentCharacterState
	{
		get
		{
			return this.m_StateFSM.Current_State;
		}
	}

	protected virtual void Awake()
	{
		// The stats object exists before SetDataLevel so that overrides can fill it.
		this.GetInfo = Activator.CreateInstance<T>();
		this.SetDataLevel();
		this.InitFSM();
	}

	protected virtual void InitFSM()
	{
		this.m_StateFSM = new FSM<CharacterState, CharacterAction, CharacterBehaviour<T>>();
	}

	public virtual void SetDataLevel()
	{
	}

	protected virtual void Start()
	{
		SingletonObject<EffectManager>.Instance.CreateFireEffect(this.m_strFireFXName, 20);
		// Layer 1 info is read only once here, so SetBullet checks this snapshot and not the live
		// state.
		if (this.animator.layerCount > 1)
		{
			this.attackLayerInfo = this.animator.GetCurrentAnimatorStateInfo(1);
		}
		Renderer[] renderers = base.GetComponentsInChildren<Renderer>();
		this.m_Materials = new List<Material>();
		for (int i = 0; i < renderers.Length; i++)
		{
			Material material = renderers[i].material;
			// Only materials with a rim color take part in the flash; the idle color and power
			// kept are those of the last such material.
			if (!material.HasProperty("_RimColor"))
			{
				continue;
			}
			this.m_IdleColor = material.GetColor("_RimColor");
			this.m_IdleColorPower = material.GetFloat("_RimPower");
			this.m_Materials.Add(material);
		}
		this.m_isDamaged = false;
	}

	public virtual void StartFire()
	{
		if (this.m_WeponObject)
		{
			base.StartCoroutine(this.Fire(this.m_WeponObject));
		}
		if (this.m_SubWepon)
		{
			base.StartCoroutine(this.Fire(this.m_SubWepon));
		}
	}

	public virtual void StateCommand(CharacterAction action)
	{
		if (this.m_StateFSM == null)
		{
			return;
		}
		this.m_StateFSM.CommnadState(action);
	}

	public virtual void SetBeforeState()
	{
		this.m_StateFSM.ChangeBeforeState(null);
	}

	public virtual void Action(CharacterAction action, bool isForce = false)
	{
		// Dead characters accept only DieAction and ExplosionAction.
		if (this.m_StateFSM == null || (!this.isAlive() && action != CharacterAction.DieAction && action != CharacterAction.ExplosionAction))
		{
			return;
		}
		this.m_StateFSM.ChangeState(action, isForce, null);
	}

	protected virtual IEnumerator Fire(Transform fireTran)
	{
		if (!this.IsAttack)
		{
			yield break;
		}
		GameObject go = SingletonObject<ObjectManager>.Instance.PopObject(this.m_strFireBulletName);
		if (go == null)
		{
			yield break;
		}
		Vector3 firePos = fireTran.position;
		// The first child, when there is one, is the muzzle in place of the weapon itself.
		if (fireTran.childCount > 0)
		{
			firePos = fireTran.GetChild(0).position;
		}
		firePos += this.m_vecAddFirePos;
		go.transform.position = firePos;
		SingletonObject<EffectManager>.Instance.ShowEffect(this.m_strFireFXName, firePos, false, false);
		// Spread shrinks as accuracy rises: accuracy 80 gives interval 0.2, so the X offset falls
		// in -0.2 to 0.2, and accuracy 100 gives none.
		float interval = 1f - this.GetInfo.Accuracy * 0.01f;
		float randomValue = UnityEngine.Random.Range(-interval, interval);
		Bullet b = go.GetComponent<Bullet>();
		if (b)
		{
			this.SetBullet(randomValue, b);
		}
		// The coroutine ends only after CSSpeed seconds, so callers that yield on it wait out the
		// shot cooldown.
		yield return new WaitForSeconds(this.GetInfo.CSSpeed);
		yield break;
	}

	protected virtual void SetBullet(float randomValue, Bullet b)
	{
		bool isHitReaction = this.attackLayerInfo.IsName("beshot");
		// The Attack animation plays unless the sampled hit reaction is still partway through.
		if (!isHitReaction || (isHitReaction && this.attackLayerInfo.normalizedTime == 1f))
		{
			this.animator.Play("Attack");
		}
		SingletonObject<SoundManager>.Instance.PlayFX(this.GetInfo.ShotSound, null);
		b.FireSet(this.GetInfo.Attack, this.GetInfo.BulletSpeed, this.m_vecTargetPos + Vector3.right * randomValue, 2f);
	}

	private void OnEnable()
	{
		// A shadow comes from the pool on each enable and goes back on disable.
		this.m_ShadowObject = SingletonObject<ObjectManager>.Instance.PopObject("Shadow");
		ShadowObject shadow = this.m_ShadowObject.GetComponentInChildren<ShadowObject>();
		if (shadow)
		{
			shadow.SetParent(base.transform);
			shadow.SetScale(this.m_fShadowScale);
		}
	}

	protected virtual void OnDisable()
	{
		if (this.m_ShadowObject)
		{
			SingletonObject<ObjectManager>.Instance.Push(this.m_ShadowObject, true);
		}
	}

	public virtual bool Damage(Bullet b)
	{
		// Attack is cast to int before the virtual float overload runs, so an attack of 0.9
		// becomes 0 and is rejected.
		if (this.Damage((int)b.Attack))
		{
			b.HideBullet();
			return true;
		}
		return false;
	}

	protected bool DamageCheck()
	{
		return this.IsNotDamage || !this.isAlive();
	}

	public virtual bool Damage(float damage)
	{
		// Hits under 1, hits on an immune character and hits on a dead one are rejected; any
		// accepted hit returns true, lethal or not.
		if (damage < 1f || this.DamageCheck())
		{
			return false;
		}
		if (this.GetInfo.Damage(damage))
		{
			this.DamageAfterProcess();
			if (!this.m_isDamaged)
			{
				// A flash already running is not restarted.
				base.StartCoroutine(this.DamageEffect());
			}
		}
		else
		{
			this.DIe();
		}
		return true;
	}

	protected virtual void DamageAfterProcess()
	{
		this.StateCommand(CharacterAction.DamageAction);
		SingletonObject<SoundManager>.Instance.PlayFX(this.GetInfo.DamageSound, null);
	}

	private IEnumerator DamageEffect()
	{
		this.m_isDamaged = true;
		bool isUP = false;
		int count = 0;
		// Rim power drops from idle to below 0, then climbs back above idle at m_fFlashingDegree
		// per second; one drop and climb ends it. With idle 3 at 50 per second this takes about
		// 0.12 seconds.
		float currentValue = this.m_IdleColorPower;
		this.SetColor(this.m_DamagedColor);
		float beforeTIme = Time.time;
		while (count < 1)
		{
			yield return null;
			float dt = Time.time - beforeTIme;
			currentValue += (isUP ? dt : -dt) * this.m_fFlashingDegree;
			this.SetColorPower(currentValue);
			if ((isUP && currentValue > this.m_IdleColorPower) || (!isUP && currentValue < 0f))
			{
				if (isUP)
				{
					count++;
				}
				isUP = !isUP;
			}
			// Moving beforeTIme forward by dt makes the next dt a single frame's delta.
			beforeTIme += dt;
		}
		this.SetColorPower(this.m_IdleColorPower);
		this.SetColor(this.m_IdleColor);
		this.m_isDamaged = false;
		yield break;
	}

	protected void SetColorPower(float currentValue)
	{
		if (this.m_Materials == null)
		{
			return;
		}
		for (int i = 0; i < this.m_Materials.Count; i++)
		{
			this.m_Materials[i].SetFloat("_RimPower", currentValue);
		}
	}

	protected void SetColor(Color color)
	{
		if (this.m_Materials == null)
		{
			return;
		}
		for (int i = 0; i < this.m_Materials.Count; i++)
		{
			this.m_Materials[i].SetColor("_RimColor", color);
		}
	}

	public bool isAlive()
	{
		return this.GetInfo.isAlive();
	}

	protected virtual void DIe()
	{
		this.StateCommand(CharacterAction.DieAction);
		SingletonObject<SoundManager>.Instance.PlayFX(this.GetInfo.DieSound, null);
	}

	protected virtual void Update()
	{
	}

	protected virtual void LateUpdate()
	{
		// Weapons copy the arm pose after animation each frame.
		this.SetEqualizeTrans(this.m_ArmObject, this.m_WeponObject);
		this.SetEqualizeTrans(this.m_SubArm, this.m_SubWepon);
	}

	protected void SetEqualizeTrans(Transform baseTran, Transform equalTran)
	{
		if (baseTran == null || equalTran == null)
		{
			return;
		}
		equalTran.rotation = baseTran.rotation;
		equalTran.position = baseTran.position;
	}
}
