using UnityEngine;

/// <summary>
/// Marks a box placed by SaveStage and keeps its HP and the item it stands for.
/// </summary>
public class ItemBoxSetState : MonoBehaviour
{
	#region Variables (UI in Inspector)
	public int HP;
	public string item;
	#endregion
}
