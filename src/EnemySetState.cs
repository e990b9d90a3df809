using UnityEngine;

/// <summary>
/// Marks an enemy placed by SaveStage and keeps the side and pattern it spawns with.
/// </summary>
public class EnemySetState : MonoBehaviour
{
	#region Variables (UI in Inspector)
	public bool IsRight;
	public EnemyPatternType EnemyPattern;
	#endregion
}
