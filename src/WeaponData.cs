using SimpleJSON;

/// <summary>
/// An owned weapon's upgrade levels: 0 power, 1 fire rate, 2 range, as the server's upgradeType 1
/// to 3.
/// </summary>
public class WeaponData
{
	#region Field
	private int[] m_iLv = new int[3];
	#endregion

	public WeaponData(){}
	public WeaponData(JSONNode data)
	{
		m_iLv [0] = data ["pow"].AsInt;
		m_iLv [1] = data ["rev"].AsInt;
		m_iLv [2] = data ["ran"].AsInt;
	}

	#region Property
	public int Pow
	{ get { return m_iLv [0]; } }

	public int Rev
	{ get { return m_iLv [1]; } }

	public int Ran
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
