using UnityEngine;

/// <summary>
/// 08. R_F + L_R + L 
/// 일반 패턴
/// </summary>
public class EnemyPattern_R_FLR_L : EnemyBasePattern
{
	private float StandardPosX = 2f;
	private const float fixPosZ = 40f;
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		CharacterActionChange(CharacterAction.ForwardMoveAttackAction);
		PositionX = m_isRight ? -MAXPOSX : MAXPOSX;
		StandardPosX = 2f;
		m_ActionList.Add(goCenter);
		m_ActionList.Add(goZigzag);		
		
	}
	
	/// <summary>
	/// 시작 종료 지점이 위치 매칭이됨. 움직임에서 버그가 생길 가능성있음
	/// </summary>
	
	private void goCenter()
	{
		In();
		
		if(Mathf.Abs(PositionX) <= StandardPosX)
		{
			m_iStack = 1;
			// The zigzag centre is set at ±2 by direction, and goZigzag flips direction when the
			// enemy drifts more than 1 unit from it.
			StandardPosX = m_isRight ? -StandardPosX : StandardPosX;
		}
		
		PositionZ = fixPosZ;			
	}
	
	private void goZigzag()	
	{
		In();
		
		if(Mathf.Abs(StandardPosX - PositionX) > 1f)
			m_isRight = !m_isRight;
	}
}
