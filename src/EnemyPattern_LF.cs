using UnityEngine;

/// <summary>
/// 05. L + F
/// 좌에서 중앙으로 전진
/// </summary>
public class EnemyPattern_LF : EnemyBasePattern
{
	public override void OnEnter()
	{
		base.OnEnter();
		
		CharacterActionChange(CharacterAction.ForwardMoveAttackAction);
		
		m_ActionList.Add(goCenter);
		
	}
	
	private void goCenter()
	{
		// Moves sideways toward the centre and forward in the same frame.
		In();
		F();
	}
}
