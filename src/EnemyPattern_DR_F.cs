/*
 * Drops an enemy by parachute from the air-unit height at the screen edge opposite its facing,
 * then walks it forward after landing. OnEnter adds goDown and then Forward to m_ActionList, and
 * goDown sets m_iStack to 1 on touchdown.
 */
using UnityEngine;

/// <summary>
/// 09. 낙하산 내림 + F
/// 낙하산 내리기 + F
/// </summary>
public class EnemyPattern_DR_F : EnemyBasePattern
{
	private float currentPosY;
	private bool isBoss;
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		CharacterActionChange(CharacterAction.FallAction);
		currentPosY = PositionY = StaticData.AirUnitsBasePos.y;
		PositionX = m_isRight ? -MAXPOSX : MAXPOSX;
		CreateParachute();
		
		m_ActionList.Add(goDown);
		m_ActionList.Add(Forward);		
	}
	
	private void goDown()
	{
		// currentPosY holds the height; each step lowers it by three times m_fMove.
		PositionY = (currentPosY -= m_fMove*3f);
		
		In();
		
		if( PositionY <= 0f)
		{
			m_iStack = 1;
			LandingParachute();
			CharacterActionChange(CharacterAction.ForwardMoveAttackAction, false);
			PositionY = 0f;
			// The boss check is taken once, at landing; Forward then uses map speed while a boss
			// exists, otherwise 1.
			isBoss = SingletonObject<InGameManager>.Instance.Boss != null;					
		}		
	}
	
	private void Forward()
	{	
		F(isBoss ? StaticData.MapMoveSpeed : 1f);
	}
}
