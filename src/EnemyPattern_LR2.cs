/*
 * Alternates a sideways sweep with a depth change. goLeftRight holds Z at 40 or 30 and, at an
 * edge, flips m_isPosSwitch and sets m_iStack to 1; goUpDown then moves Z toward the other depth
 * and, once there, reverses direction and sets m_iStack back to 0.
 */
using UnityEngine;

/// <summary>
/// 11. LRF2
/// </summary>
public class EnemyPattern_LR2 : EnemyBasePattern
{
	private const float FarFixPosZ = 40f; 
	private const float NearFixPosZ = 30f; 
		
	private bool m_isPosSwitch;
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		CharacterActionChange(CharacterAction.ForwardMoveAttackAction);
		PositionX = m_isRight ? MAXPOSX : -MAXPOSX;
		m_isPosSwitch = false;
		
		m_ActionList.Add(goLeftRight);
		m_ActionList.Add(goUpDown);
	}
	
	private void goLeftRight()
	{
		In();
		
		PositionZ = m_isPosSwitch ? NearFixPosZ : FarFixPosZ;

		if(Mathf.Abs(PositionX) >= MAXPOSX)
		{
			m_iStack = 1;
			m_isPosSwitch = !m_isPosSwitch;
		}
	}
	
	private void goUpDown()
	{
		bool isChange = false;
		
		float stepZ;

		if( m_isPosSwitch )
		{
			// Going near is faster than going far by the MapMoveSpeed term.
			stepZ = -m_fMove * (StaticData.MapMoveSpeed + 10f);
			if( NearFixPosZ >= PositionZ )
			{
				isChange = true;
			}			
		}
		else
		{
			stepZ = m_fMove * 10f;
			if( FarFixPosZ <= PositionZ )
			{
				isChange = true;
			}			
		}
		
		// The arrival test runs before this step, so Z overshoots by one step; goLeftRight snaps
		// it back.
		PositionZ += stepZ;
		
		if(isChange)
		{
			m_isRight = ! m_isRight;
			m_iStack = 0;
		}
	}
}
