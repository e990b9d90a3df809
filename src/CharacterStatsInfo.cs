/// <summary>
/// Holds a character's current and maximum HP and its combat stats. SetData and SetWeponData fill
/// them from data rows, adding growth for each level, and Damage, isAlive and GetHPPercent track
/// HP.
/// </summary>
public class CharacterStatsInfo
{
	protected float m_fMaxHP;

	protected float m_fHP;

	protected float m_fAccuracy;

	protected float m_fMoveSpeed;

	protected float m_fAttack;

	protected float m_fCSSpeed;

	protected float m_fBulletSpeed;

	public float HP
	{
		get
		{
			return this.m_fHP;
		}
	}

	public float MaxHP
	{
		get
		{
			return this.m_fMaxHP;
		}
	}

	public virtual float Accuracy
	{
		get
		{
			return this.m_fAccuracy;
		}
	}

	public virtual float MoveSpeed
	{
		get
		{
			return this.m_fMoveSpeed;
		}
	}

	public virtual float Attack
	{
		get
		{
			return this.m_fAttack;
		}
	}

	public virtual float CSSpeed
	{
		get
		{
			return this.m_fCSSpeed;
		}
	}

	public virtual float BulletSpeed
	{
		get
		{
			return this.m_fBulletSpeed;
		}
	}

	public string DamageSound { get; protected set; }

	public string DieSound { get; protected set; }

	public string ShotSound { get; protected set; }

	public string MoveSound { get; protected set; }

	public virtual bool Damage(float damage)
	{
		// HP can drop below zero; a character counts as alive only while HP is strictly above
		// zero.
		this.m_fHP -= damage;
		return this.isAlive();
	}

	public virtual void SetData<T>(T info, int level) where T : CharacterStats
	{
		if (info == null)
		{
			UnityEngine.Debug.LogError("Info is Null");
			return;
		}
		// Sets both max and current HP; for example HP 100 with LvUPHP 20 at level 2 gives 140.
		this.m_fMaxHP = (this.m_fHP = info.HP + level * info.LvUPHP);
		this.m_fAccuracy = info.Accuracy + level * info.LvUPAccuracy;
		this.m_fMoveSpeed = info.MoveSpeed + level * info.LvUPMoveSpeed;
		this.DamageSound = info.DamageSound;
		this.DieSound = info.DieSound;
		this.MoveSound = info.MoveSound;
	}

	public virtual void SetWeponData<T>(T info, int level) where T : WeaponStats
	{
		this.m_fAttack = info.Attack + level * info.LvUPAttack;
		// Cooldown shrinks with level, while the other stats grow.
		this.m_fCSSpeed = info.CSSpeed - level * info.LvUPCSSpeed;
		// Bullet speed is fixed at 50 whatever the data row holds.
		this.m_fBulletSpeed = 50f;
		this.ShotSound = info.ShotSound;
	}

	public virtual void BaseInfoSetting()
	{
		this.m_fHP = this.m_fMaxHP;
	}

	public bool isAlive()
	{
		return this.m_fHP > 0f;
	}

	public virtual void Clear()
	{
	}

	public float GetHPPercent
	{
		get
		{
			// The result is not clamped, so it goes negative after overkill.
			return this.m_fHP / this.m_fMaxHP;
		}
	}
}
