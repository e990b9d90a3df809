using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Holds the daily attendance items in the order set in the Inspector.
/// </summary>
public class DailyItemList : MonoBehaviour 
{
	#region Variables (UI in Inspector)

	public List<DailyItem> m_DailytemList;

	#endregion
	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
