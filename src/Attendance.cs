using SimpleJSON;

/// <summary>
/// One row of static_tbl_attendance: the reward for the idx-th day of attendance. itemIdx 100, 101
/// and 102 are gold, bullets and lupy; any other is an item idx.
/// </summary>
public class Attendance
{
	#region Property
	public int idx
	{ get; private set; }

	public int itemIdx
	{ get; private set; }

	public uint rewardValue
	{ get; private set; }
	#endregion

	public Attendance SetData(JSONNode data)
	{
		idx = data ["idx"].AsInt;
		itemIdx = data ["itemIdx"].AsInt;
		rewardValue = data ["rewardValue"].AsUInt;
		return this;
	}
}
