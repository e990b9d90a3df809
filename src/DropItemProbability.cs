using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

/// <summary>
/// One row of static_tbl_enemy_probability: the field items an enemy or a box may drop, each with
/// its chance in percent.
/// </summary>
public class DropItemProbability
{
	#region Field
	private string[] m_strItemNames;
	private List<float> m_fProbabilities;
	#endregion

	/// <summary>
	/// itemName and probability are comma lists in the same order, e.g. "item_hp,item_shield" and
	/// "10,5".
	/// </summary>
	public DropItemProbability SetDropItemProbability(JSONNode data)
	{
		m_strItemNames = data ["itemName"].Value.Split(',');
		m_fProbabilities = Utility.GetSplit<float> (data ["probability"].Value);
		return this;
	}

	/// <summary>
	/// One draw in 0..100 walks the chances in row order: with the example above a draw under 10
	/// gives item_hp, 10 to 15 item_shield, and anything above drops nothing (null).
	/// </summary>
	public string GetItem()
	{
		float value = Random.Range (0f, 100f);
		for (int i = 0; i < m_fProbabilities.Count; i++)
		{
			value -= m_fProbabilities [i];
			if (value < 0f)
				return m_strItemNames [i].Trim ();
		}
		return null;
	}
}
