using UnityEngine;

/// <summary>
/// 07. LL +F
/// 좌측 진입 (라이트 / 레프트)이 다름에 주의
/// </summary>
public class EnemyPattern_LLF : EnemyBasePattern
{
	public override void OnEnter()
	{
		base.OnEnter();
		
		CharacterActionChange(CharacterAction.ForwardMoveAttackAction);
		// The soldier starts at the side opposite to its heading and moves in at double sideways
		// speed.
		PositionX = m_isRight ? -MAXPOSX : MAXPOSX;		
		m_ActionList.Add(goCenter);
		
	}
	
	private void goCenter()
	{
		In(2f);
		F();
	}
}
