using SimpleJSON;

/// <summary>
/// One row of static_tbl_enemy: the character stats plus the weapon (read from the same row), the
/// firing, the rewards and the drop table row used when it dies.
/// </summary>
public class EnemyCharacterStats : CharacterStats
{
	public EnemyCharacterStats(){}

	public override void SetData(JSONNode data)
	{
		base.SetData (data);
		EnemyWeapon = new WeaponStats (data);
		BulletSpeed = data ["bulletSpeed"].AsFloat;
		LvUPBulletSpeed = data ["lvUPBulletSpeed"].AsFloat;
		FireCount = data ["fireCount"].AsInt;
		FireDelay = data ["fireDelay"].AsFloat;
		LvUPFireDelay = data ["lvUPFireDelay"].AsFloat;
		CoinCount = data ["coinCount"].AsInt;
		LupyCount = data ["lupyCount"].AsInt;
		ItemProbabilityIdx = data ["itemProbabilityIdx"].AsInt;
		Exp = data ["exp"].AsInt;
	}

	#region Property
	public WeaponStats EnemyWeapon
	{ get; protected set;}

	public float BulletSpeed
	{ get; protected set;}

	public float LvUPBulletSpeed
	{ get; protected set;}

	public int FireCount
	{ get; protected set;}

	public float FireDelay
	{ get; protected set;}

	public float LvUPFireDelay
	{ get; protected set;}

	public int CoinCount
	{ get; protected set;}

	public int LupyCount
	{ get; protected set;}

	/// <summary>
	/// The static_tbl_enemy_probability row (its idx) that picks the drop.
	/// </summary>
	public int ItemProbabilityIdx
	{ get; protected set;}

	public int Exp
	{ get; protected set;}
	#endregion
}
