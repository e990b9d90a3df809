using SimpleJSON;

/// <summary>
/// One row of static_tbl_rankreward: the weekly reward for ranks startRank to endRank.
/// </summary>
public class RankReward
{
	public RankReward(JSONNode data)
	{
		startRank = data ["startRank"].AsInt;
		endRank = data ["endRank"].AsInt;
		rewardCoin = data ["rewardCoin"].AsUInt;
		rewardLupy = data ["rewardLupy"].AsUInt;
	}

	#region Property
	public int startRank
	{ get; private set; }

	public int endRank
	{ get; private set; }

	public uint rewardCoin
	{ get; private set; }

	public uint rewardLupy
	{ get; private set; }
	#endregion
}
