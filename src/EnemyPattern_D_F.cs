/*
 * Drops an enemy by parachute from the air-unit height at its current X, then walks it forward
 * after landing. OnEnter adds goDown and then Forward, and goDown sets m_iStack to 1 on touchdown.
 */
using UnityEngine;

/// <summary>
/// 01.낙하산 배치 + F
/// </summary>
public class EnemyPattern_D_F : EnemyBasePattern
{
	private float currentPosY;
	private bool isBoss;
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		CharacterActionChange(CharacterAction.FallAction);
		currentPosY = PositionY = StaticData.AirUnitsBasePos.y;
		CreateParachute();
		
		m_ActionList.Add(goDown);
		m_ActionList.Add(Forward);		
	}
	
	private void goDown()
	{
		// Each step lowers the height by three times m_fMove.
		PositionY = (currentPosY -= m_fMove*3f);
		
		if( PositionY <= 0f)
		{
			m_iStack = 1;
			LandingParachute();
			CharacterActionChange(CharacterAction.ForwardMoveAttackAction, false);
			PositionY = 0f;
			// Read once at landing; Forward uses map speed only if a boss existed then.
			isBoss = SingletonObject<InGameManager>.Instance.Boss != null;			
		}		
	}
	
	private void Forward()
	{	
		F(isBoss ? StaticData.MapMoveSpeed : 1f);
	}
}
