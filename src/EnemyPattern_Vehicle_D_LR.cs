/*
 * Lowers a flying vehicle from the air-unit height to 6 with gravity off, then sweeps it side to
 * side, reversing at MAXPOSX. Z stays at the air-unit depth throughout.
 */
using UnityEngine;

public class EnemyPattern_Vehicle_D_LR : EnemyBasePattern
{

	public override void OnEnter ()
	{
		base.OnEnter ();
		
		CharacterActionChange(CharacterAction.FallAction);		
		SetDirection(DirectionType.DirectionType_Forward);
		
		PositionY = StaticData.AirUnitsBasePos.y;
		rigidbody.useGravity = false;
		
		m_ActionList.Add(goDown);
		
		m_ActionList.Add(OutToIn);		
	}
	
	private void goDown()
	{
		// Y is not clamped to 6 when the drop ends.
		PositionY -= m_fMove;
		
		if(PositionY <= 6f)
		{
			m_iStack = 1;
			SettingMotion();				
		}
		
		PositionZ = StaticData.AirUnitsBasePos.z;		
	}
	
	private void OutToIn()
	{
		In();
		
		// 일정 범위 이상이면 회전
		if(Mathf.Abs(PositionX) >= MAXPOSX)
		{
			m_isRight = !m_isRight;
			SettingMotion();
		}
				
        // Z is reset every step so the sweep keeps one depth.
        PositionZ = StaticData.AirUnitsBasePos.z;						
	}
	
}
