/*
 * Sweeps the enemy side to side at a fixed depth of 50, starting at the edge on its facing side
 * and reversing at MAXPOSX.
 */
using UnityEngine;


/// <summary>
/// 3. LRF (마지막 F는 안함)
/// </summary>
public class EnemyPattern_LR : EnemyBasePattern
{
	private const float fixPosZ = 50f;
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		CharacterActionChange(CharacterAction.ForwardMoveAttackAction);
		PositionX = m_isRight ? MAXPOSX : -MAXPOSX;
		
		m_ActionList.Add(OutToIn);
		
	}
	
	private void OutToIn()
	{
		In();

		if(Mathf.Abs(PositionX) >= MAXPOSX)		
            m_isRight = !m_isRight;

        // Z is forced back every step, so depth never drifts.
        PositionZ = fixPosZ;				
	}
}
