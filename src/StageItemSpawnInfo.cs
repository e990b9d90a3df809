using UnityEngine;
using SimpleJSON;

/// <summary>
/// One entry of a stage table's "item" list, the format SaveStage.LoadPattern reads: the pooled
/// object to place (its "DropItem"), its x, its distance and the HP a box gets. The bonus run
/// builds entries by hand with SetPos and SetName.
/// </summary>
public class StageItemSpawnInfo
{
	public StageItemSpawnInfo(){}
	public StageItemSpawnInfo(JSONNode data)
	{
		ItemName = data ["DropItem"].Value;
		SpawnPosX = data ["SpawnPosX"].AsFloat;
		Meter = data ["Meter"].AsFloat;
		HP = data ["HP"].AsInt;
	}

	#region Property
	public string ItemName
	{ get; private set; }

	public float SpawnPosX
	{ get; private set; }

	public float Meter
	{ get; private set; }

	public int HP
	{ get; private set; }
	#endregion

	/// <summary>
	/// x becomes SpawnPosX and z becomes Meter, as in the table.
	/// </summary>
	public void SetPos(Vector3 pos)
	{
		SpawnPosX = pos.x;
		Meter = pos.z;
	}

	public void SetName(string name)
	{
		ItemName = name;
	}
}
