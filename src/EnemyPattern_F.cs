/*
 * Walks the enemy straight forward, at map move speed if a boss exists on entry, otherwise at
 * factor 1.
 */
using UnityEngine;

/// <summary>
/// 02. 전진 
/// 일반 F
/// </summary>
public class EnemyPattern_F : EnemyBasePattern
{
	private bool isBoss;
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		CharacterActionChange(CharacterAction.ForwardMoveAttackAction);
		isBoss = SingletonObject<InGameManager>.Instance.Boss != null;		
		m_ActionList.Add(Forward);
		
	}
	
	private void Forward()
	{	
		F(isBoss ? StaticData.MapMoveSpeed : 1f);
	}
}
