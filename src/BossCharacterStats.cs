using SimpleJSON;
using System.Collections.Generic;

/// <summary>
/// One row of static_tbl_boss: an enemy row plus which boss of the stage it is, its pattern, the
/// dash damage and the summons.
/// </summary>
public class BossCharacterStats : EnemyCharacterStats
{
	public BossCharacterStats(){}

	/// <summary>
	/// type and pattern are enum names ("First", "Boss1"); dashAttack is a comma list whose first
	/// value hits above half HP and second at or below it.
	/// </summary>
	public override void SetData(JSONNode data)
	{
		base.SetData (data);
		type = Utility.ConvertEnum<BossType> (data ["type"].Value);
		Pattern = Utility.ConvertEnum<EnemyPatternType> (data ["pattern"].Value);
		dashAttack = Utility.GetSplit<float> (data ["dashAttack"].Value);
		SummonTime = data ["summonTime"].AsFloat;
		SummonTimeOnlyA = data ["summonTimeOnlyA"].AsFloat;
		SummonChar = data ["summonChar"].Value;
	}

	#region Property
	public BossType type
	{ get; protected set;}

	public EnemyPatternType Pattern
	{ get; protected set;}

	public List<float> dashAttack
	{ get; protected set;}

	public float SummonTime
	{ get; protected set;}

	public float SummonTimeOnlyA
	{ get; protected set;}

	/// <summary>
	/// Each letter is one enemy to summon, "AB" giving enemy_A and enemy_B.
	/// </summary>
	public string SummonChar
	{ get; protected set;}
	#endregion
}
