using SimpleJSON;

/// <summary>
/// An owned character's upgrade levels: 0 stamina (HP), 1 accuracy, 2 speed, as the server's
/// upgradeType 1 to 3.
/// </summary>
public class CharData
{
	#region Field
	private int[] m_iLv = new int[3];
	#endregion

	public CharData(){}
	public CharData(JSONNode data)
	{
		m_iLv [0] = data ["sta"].AsInt;
		m_iLv [1] = data ["acc"].AsInt;
		m_iLv [2] = data ["spd"].AsInt;
	}

	#region Property
	public int Sta
	{ get { return m_iLv [0]; } }

	public int Acc
	{ get { return m_iLv [1]; } }

	public int Spd
	{ get { return m_iLv [2]; } }
	#endregion

	public int GetLvByIdx(int idx)
	{
		return m_iLv [idx];
	}

	/// <summary>
	/// Stores the level the server answered and returns it.
	/// </summary>
	public int SetLvByIdx(int idx, int lv)
	{
		return m_iLv [idx] = lv;
	}
}
