/*
 * Brings the enemy in from 1.2 times MAXPOSX on the side opposite its facing until it is within 2
 * of center, then walks it forward.
 */
using UnityEngine;

/// <summary>
/// 04. R + F 
/// 우에서 중앙으로 전진
/// </summary>
public class EnemyPattern_R_F : EnemyBasePattern
{
	private const float ForwardPosX = 2f;
	private bool m_isIN;
	private bool isBoss;
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		CharacterActionChange(CharacterAction.ForwardMoveAttackAction);
		m_isIN = true;
		PositionX = MAXPOSX * (m_isRight ? -1.2f : 1.2f);
		isBoss = SingletonObject<InGameManager>.Instance.Boss != null;		
		m_ActionList.Add(InCenter);
		m_ActionList.Add(Forward);
		
	}
	
	private void InCenter()
	{
		In();
		
		// Within 2 of center, m_iStack becomes 1 and m_isIN is cleared.
		if(Mathf.Abs(PositionX) < ForwardPosX)
		{
			m_iStack = 1;
			m_isIN = false;
		}
	}
	
	private void Forward()
	{	
		F(isBoss ? StaticData.MapMoveSpeed : 1f);
	}
	
	/// <summary>
	/// The base LateUpdate is skipped while m_isIN is still true, that is, during the entry.
	/// </summary>
	protected override void LateUpdate ()
	{
		if( m_isIN == false)
			base.LateUpdate ();
	}
}
