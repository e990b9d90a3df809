using SimpleJSON;

/// <summary>
/// One row of static_tbl_level: exp is the total at which the level starts, nextExp the span to the
/// next level (0 at the cap), and the add values the stat bonuses the level gives.
/// </summary>
public class UserLevelData
{
	public UserLevelData(JSONNode data)
	{
		exp = data ["exp"].AsUInt;
		nextExp = data ["nextExp"].AsUInt;
		addHP = data ["addHP"].AsFloat;
		addAcc = data ["addAcc"].AsFloat;
		addMoveSp = data ["addMoveSp"].AsFloat;
		addAtt = data ["addAtt"].AsFloat;
		addCS = data ["addCS"].AsFloat;
		addRan = data ["addRan"].AsFloat;
	}

	#region Property
	public uint exp
	{ get; private set; }

	public uint nextExp
	{ get; private set; }

	public float addHP
	{ get; private set; }

	public float addAcc
	{ get; private set; }

	public float addMoveSp
	{ get; private set; }

	public float addAtt
	{ get; private set; }

	public float addCS
	{ get; private set; }

	public float addRan
	{ get; private set; }
	#endregion

	/// <summary>
	/// 0 HP, 1 accuracy, any other index move speed, in CharData's order.
	/// </summary>
	public float GetAddCharStat(int idx)
	{
		switch(idx)
		{
		case 0:
			return addHP;
		case 1:
			return addAcc;
		default:
			return addMoveSp;
		}
	}

	/// <summary>
	/// 0 attack, 1 fire interval, any other index range, in WeaponData's order.
	/// </summary>
	public float GetAddWeaponStat(int idx)
	{
		switch(idx)
		{
		case 0:
			return addAtt;
		case 1:
			return addCS;
		default:
			return addRan;
		}
	}
}
