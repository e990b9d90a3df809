using SimpleJSON;

/// <summary>
/// One entry of a stage table's "Spawn" list (Resources/Table/Stage/StageN.json), the format
/// SaveStage.LoadPattern reads: the enemy, its x and its distance, its side and its pattern.
/// </summary>
public class StageEnemySpawnInfo
{
	public StageEnemySpawnInfo(JSONNode data)
	{
		CharacterName = data ["CharacterName"].Value;
		SpawnPosX = data ["SpawnPosX"].AsFloat;
		Meter = data ["Meter"].AsFloat;
		isRight = data ["isRight"].AsBool;
		Pattern = Utility.ConvertEnum<EnemyPatternType> (data ["Pattern"].Value);
	}

	#region Property
	public string CharacterName
	{ get; private set; }

	public float SpawnPosX
	{ get; private set; }

	public float Meter
	{ get; private set; }

	public bool isRight
	{ get; private set; }

	public EnemyPatternType Pattern
	{ get; private set; }
	#endregion
}
