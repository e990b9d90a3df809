using SimpleJSON;
using System.Collections.Generic;

/// <summary>
/// A player as the weekly ranking shows him: a ranking row, or the local player (PlayerInfoManager).
/// </summary>
public class UserInfo
{
	public UserInfo(){}
	public UserInfo(JSONNode data)
	{
		SetData (data);
	}

	/// <summary>
	/// Reads the keys a ranking row and the login reply share. rankingCount is a comma list, e.g.
	/// "2,0,1" for the weeks finished first, second and third.
	/// </summary>
	protected void SetData(JSONNode data)
	{
		UserIdx = data ["userIdx"].AsInt;
		NickName = data ["nickName"].Value;
		level = data ["level"].asByte;
		charType = (PlayerCharacterType)data ["weekScoreChar"].AsInt;
		WeekScore = data ["weekScore"].AsInt;
		WeekMeter = data ["weekMeter"].AsInt;
		BestScore = data ["bestScore"].AsUInt;
		KillCount = data ["killCount"].AsUInt;
		RankingCount = Utility.GetSplit<int> (data ["rankingCount"].Value);
	}

	#region Property
	public int UserIdx
	{ get; protected set; }

	public string NickName
	{ get; protected set; }

	/// <summary>
	/// Set by the lobby from the position after sorting, starting at 1.
	/// </summary>
	public int Rank
	{ get; set; }

	public byte level
	{ get; set; }

	/// <summary>
	/// The character the week's score was made with.
	/// </summary>
	public PlayerCharacterType charType
	{ get; protected set; }

	public int WeekScore
	{ get; protected set; }

	public int WeekMeter
	{ get; protected set; }

	public uint BestScore
	{ get; protected set; }

	public uint KillCount
	{ get; set; }

	public List<int> RankingCount
	{ get; protected set; }
	#endregion
}
